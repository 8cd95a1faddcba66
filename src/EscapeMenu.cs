/*
 * Holds references to several canvas objects; being serializable, Unity can assign them in a
 * containing component's inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class EscapeMenu {

	public GameObject PlayerCanvas;
	public GameObject CanvasRestart;
	public GameObject CanvasCarController;
	public GameObject CanvasHelliController;
	public GameObject ObjectCanvasOther;
}

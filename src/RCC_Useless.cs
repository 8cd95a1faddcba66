/*
 * On Awake, sets the attached Dropdown to the option that matches the current RCC_Settings, either
 * the behavior type or the steering input, and refreshes its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class RCC_Useless : MonoBehaviour {

	public enum Useless{Controller, Behavior}
	public RCC_Useless.Useless useless;

	void  Awake (){
		int selector = 0;
		if(useless == Useless.Behavior){
			// Behavior types map in order to options 0 through 5, from Simulator to Custom.
			switch(RCC_Settings.Instance.behaviorType){
			case RCC_Settings.BehaviorType.Simulator: selector = 0; break;
			case RCC_Settings.BehaviorType.Racing: selector = 1; break;
			case RCC_Settings.BehaviorType.SemiArcade: selector = 2; break;
			case RCC_Settings.BehaviorType.Drift: selector = 3; break;
			case RCC_Settings.BehaviorType.Fun: selector = 4; break;
			case RCC_Settings.BehaviorType.Custom: selector = 5; break;
			}
		}else{
			// Neither flag gives 0, the accelerometer gives 1 and the steering wheel gives 2; if
			// both flags are set, the later check wins and the result is 2.
			if(!RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering){
				selector = 0;
			}
			if(RCC_Settings.Instance.useAccelerometerForSteering){
				selector = 1;
			}
			if(RCC_Settings.Instance.useSteeringWheelForSteering){
				selector = 2;
			}
		}
		GetComponent<Dropdown>().value = selector;
		GetComponent<Dropdown>().RefreshShownValue();
	}

}

/*
 * Groups the first-person object, hand, animator, PlayerShooter, ChangePricel and base mesh into
 * one serializable set.
 */
using System;
using UnityEngine;

	[Serializable]
	public class FirstPersonCharacter
	{
        public GameObject FirstPersonChar;
        public GameObject HandFirst;
        public Animator anim_First;
        public PlayerShooter m_PlayerShooter;
        public ChangePricel changePricel;
        public SkinnedMeshRenderer baseMesh;
	}

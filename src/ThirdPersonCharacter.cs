/*
 * Groups the third-person object, hand, animator and PlayerShooter into one serializable set.
 */
using System;
using UnityEngine;


	[Serializable]
	public class ThirdPersonCharacter
	{
        public GameObject ThirdPersonChar;
        public GameObject HandThird;
        public Animator anim_Third;
        public PlayerShooter m_PlayerShooter;

    }

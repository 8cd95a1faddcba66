/*
 * Serializable holder for one grass audio clip and an array of sand clips.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MoveClips
    {
        public AudioClip GrasAudio;
        public AudioClip[] SandClip;
    }
}

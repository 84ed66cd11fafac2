/*
 * Plays and stops audio, and removes music for a given GameObject.
 */
using UnityEngine;

namespace BelraVex
{
    public interface IUEAudioModule
    {
        void PlayAudio();
        void StopAudio();
        void RemoveMusicOnDestory(GameObject obj);
    }
}

/*
 * Plays a sound from UEActionSoundCompData when the step begins. Looping sounds go through the
 * music channel and are stopped by path in OnDestroy. One-shots play as action sounds at the
 * entity's position.
 */
using UnityEngine;

namespace BelraVex
{
    public class UESoundCompAction : UEActionBase
    {
        public UESoundCompAction() : base(UEActionType.ActionSound)
        {
        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }

            UEActorEntity ActorEntity = Entity as UEActorEntity;
            UEActionSoundCompData Data = GetData<UEActionSoundCompData>();
            if (ActorEntity == null || Data == null)
            {
                // A non-actor entity or missing data makes BeginAction fail before any sound
                // starts.
                return false;
            }

            UEAudioParam Audio = null;
            if (Data.Loop)      // 循环音效
            {
                Audio = BelraVexRoot.SoundMan.PlayMusic(Data.SoundPath);
            }
            else
            {
                Audio = BelraVexRoot.SoundMan.PlaySoundByType(Data.SoundPath, UE_SOUND_TYPE.SOUND_ACTION, Entity.Position);
            }
            if (Audio != null)
            {
                Audio.Volume = Data.Volume;
                Audio.Pitch = Data.Pitch;
                // The bool becomes a 3D level of 1 or 0.
                Audio.Level3D = (Data.Is3DLevel) ? 1 : 0;
            }

            Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            UEActionSoundCompData Data = GetData<UEActionSoundCompData>();
            base.OnDestroy();

            // Only looping sounds are stopped here; one-shots are not touched.
            if (Data != null && Data.Loop && BelraVexRoot.SoundMan != null)
            {
                BelraVexRoot.SoundMan.StopMusic(Data.SoundPath);
            }
        }
    }
}

/*
 * Gives an entity component calls for stopping, adjusting and clearing sound; the bodies shown are
 * empty, and OnDestroy only runs the base component cleanup.
 */
namespace BelraVex
{
    public class UEEntitySoundComponent : UEEntityComponent
    {
        public void StopSound(string name)
        {
        }

        public void StopAllSound()
        {
        }

        public void SetSoundProperty(string name, float volume, float pitch, float level3d)
        {
        }

        public void ClearChannel()
        {
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}

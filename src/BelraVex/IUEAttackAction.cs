/*
 * One attack action: add target and emitter ids, update, stop, replay.
 */
namespace BelraVex
{
    public interface IUEAttackAction
    {
        void AddTarget(long targetid);
        void AddEmitter(long castid);
        void Stop();
        void Update();
        void Replay();
    }
}

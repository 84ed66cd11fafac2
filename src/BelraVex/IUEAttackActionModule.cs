/*
 * Creates attack actions by name, then plays, stops or removes them by int guid.
 */
namespace BelraVex
{
    public interface IUEAttackActionModule
    {
        void Update();
        IUEAttackAction AddAttackAction(string name);
        void PlayAttackAction(int guid);
        void StopAttackAction(int guid);
        void RemoveAttackAction(int guid);
        void Destroy();
    }
}

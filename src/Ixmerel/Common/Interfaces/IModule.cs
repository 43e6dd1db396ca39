/*
 * Generic module contract over settings type T, with a modules-loaded hook and a delta-time
 * Update.
 */
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface IModule<T>
    {
        void Initialize(T settings);
        void OnModulesLoaded();
        T GetSettings();

        void Update(float deltaTime);
    }
}

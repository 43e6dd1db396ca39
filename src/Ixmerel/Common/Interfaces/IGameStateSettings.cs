using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    /// <summary>
    /// Settings of the game state module; it has none yet, so it is initialized with null.
    /// </summary>
    public interface IGameStateSettings
    {
    }
}

/*
 * Lists which GameEventType values the event module supports.
 */
using Ixmerel.Common.ContentItems;
using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface IGameEventSettings
    {
        List<GameEventType> GetSupportedEvents();
    }
}

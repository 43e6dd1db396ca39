/*
 * Module configured by IGameModSettings that looks up a currency content item by integer ID.
 */
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface IGameModManager : IModule<IGameModSettings>
    {
        CurrencyContentItem GetCurrencyItemByID(int currencyID);
    }
}

/*
 * Empty abstract base that fixes the parameter type of unusual-offer windows to
 * UnusualOfferWindowParams.
 */
using Map.WindowsQueues;
using Models.Roots.Players.Payments;
using UnusualOffers.Notifications;
using Utils;
using Purchasing;
using Purchasing.Signals;
using Models;
using UnusualOffers;
using TMPro;
using UnityEngine;

namespace Windows.UnusualOffers
{
    public abstract class UnusualOfferWindow : ParameterizedWindow<UnusualOfferWindowParams>
    {
    }
}

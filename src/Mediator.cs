/*
 * Lazily creates and caches one shared IMediator, choosing between the SDK-backed and in-project
 * implementations.
 */
using Sirenix.Utilities;
using UnityEngine;

public static class Mediator
{
    public static IMediator Instance
    {
        get
        {
            // The flag is recomputed on every access, but only the first access uses it to pick
            // the mediator; outside the editor the SDK one is always chosen.
            m_IsMediatorSDKEnabled = !Application.isEditor || GameSettings.Instance.General.IsMediatorSDKEnabled;
            if (_Mediator == null)
            {
                if (m_IsMediatorSDKEnabled)
                    _Mediator = new MediatorSDK();
                else
                    _Mediator = new MediatorProject();
            }

            return _Mediator;
        }
    }

    private static bool m_IsMediatorSDKEnabled;
    static IMediator _Mediator = null;
}

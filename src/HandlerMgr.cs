/*
 * Caches handler instances by class name, creating each one through GameExtensions.CreateHandler
 * the first time its name is requested.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;


namespace SydaTia.Game
{
    public class HandlerMgr : TSingleton<HandlerMgr>
    {

        Dictionary<string, IBaseHandler> m_DicHandler;

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            // GetHandlerByName needs this dictionary, so it only works after initialization.
            m_DicHandler = new Dictionary<string, IBaseHandler>();
        }

        public IBaseHandler GetHandlerByName(string className)
        {
            IBaseHandler baseObj = null;
            m_DicHandler.TryGetValue(className, out baseObj);
            // A null result from CreateHandler is stored too, and the next call retries.
            if (baseObj == null)
            {
                baseObj = GameExtensions.CreateHandler<IBaseHandler>(className);
                // Indexer assignment replaces an earlier null entry where Add would throw.
                m_DicHandler[className] = baseObj;
            }

            return baseObj;
        }
    }
}

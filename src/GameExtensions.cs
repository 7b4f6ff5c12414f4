using System;
using Qarth;
using UnityEngine;
using ValviVex.Api;

namespace SydaTia.Game
{
    /// <summary>
    /// Time stamps (milliseconds since 1970 as strings), ads, handlers made by class name and
    /// the small conversions the game shares.
    /// </summary>
    public static class GameExtensions
    {
        public static string GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }

        public static string GetTimeStampAfterSec(string timeStamp, int sec)
        {
            return (long.Parse(timeStamp) + sec * 1000L).ToString();
        }

        /// <summary>
        /// Whole seconds since the stamp; an empty stamp gives 0.
        /// </summary>
        public static long GetSecFromTimestamps(this string timeStamp)
        {
            if (string.IsNullOrEmpty(timeStamp))
            {
                return 0;
            }
            return (long.Parse(GetTimeStamp()) - long.Parse(timeStamp)) / 1000;
        }

        /// <summary>
        /// Whole seconds until the stamp, negative once it has passed.
        /// </summary>
        public static long GetLeftFromTimestamp(this string timeStamp)
        {
            return -GetSecFromTimestamps(timeStamp);
        }

        /// <summary>
        /// Plays a rewarded ad; the callback runs when it was watched to the end.
        /// </summary>
        public static void PlayAd(string tag, Action callback)
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("PlayAd", tag);
            AdStandIn.ShowRewarded(Define.AD_PLACEMENT_REWARD, (sender, args) =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
        }

        public static bool IsRewardReady(string placement)
        {
            return AdStandIn.IsRewardedReady(placement);
        }

        /// <summary>
        /// Makes the class of that full name; null when there is none or it is not a T.
        /// </summary>
        public static T CreateHandler<T>(string className) where T : class
        {
            Type type = Type.GetType(className);
            if (type == null)
            {
                Log.e("Not Find Handler Class:" + className);
                return null;
            }
            return Activator.CreateInstance(type) as T;
        }

        /// <summary>
        /// A float as a reduced fraction to four decimals: 1.5 gives {"3", "2"}.
        /// </summary>
        public static string[] decimalToFraction(this float value)
        {
            long denominator = 10000;
            long numerator = (long)Math.Round(value * denominator);
            long a = Math.Abs(numerator), b = denominator;
            while (b != 0)
            {
                long t = a % b;
                a = b;
                b = t;
            }
            if (a == 0)
            {
                a = 1;
            }
            return new string[] { (numerator / a).ToString(), (denominator / a).ToString() };
        }

        public static T GetStringEnum<T>(string name)
        {
            return (T)Enum.Parse(typeof(T), name);
        }

        /// <summary>
        /// The scene point that shows where the UI point shows.
        /// </summary>
        public static Vector3 UIPosToScenePos(Camera sceneCamera, Camera uiCamera, Vector3 uiPos)
        {
            Vector3 screen = uiCamera.WorldToScreenPoint(uiPos);
            screen.z = 10;
            return sceneCamera.ScreenToWorldPoint(screen);
        }

        /// <summary>
        /// Moves the UI object under the screen point.
        /// </summary>
        public static void ScreenPosition2UIPosition(Camera sceneCamera, Camera uiCamera, Vector3 screenPos, Transform target)
        {
            Vector3 pos = uiCamera.ScreenToWorldPoint(screenPos);
            pos.z = target.position.z;
            target.position = pos;
        }

        public static RectTransform rectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }
    }
}

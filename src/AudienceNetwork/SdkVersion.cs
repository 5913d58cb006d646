using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class SdkVersion
    {
        /// <summary>
        /// Returns SDK version text (omitting any postfix String).
        /// </summary>
        public static string Build
        {
            // Returns fixed text; nothing is read at runtime.
            get {
                return "4.17.0";
            }
        }
    }
}

/*
 * Declares plain data types for the TuneSDK namespace: a purchased-item record, a location,
 * experiment-detail wrappers for Android and iOS, serializable key and value arrays for iOS
 * experiment lists, a variation and push-notification info. None of them holds logic beyond
 * storing fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TuneSDK
{
    public struct TuneItem
    {
        public string name;
        /// <summary>
        /// Nullable, so a field left unset stays distinct from zero.
        /// </summary>
        public double? unitPrice;
        public int? quantity;
        public double? revenue;
        public string attribute1;
        public string attribute2;
        public string attribute3;
        public string attribute4;
        public string attribute5;

        /// <summary>
        /// Sets only name; the prices, quantity, revenue and attributes start as null.
        /// </summary>
        public TuneItem(string name)
        {
            this.name = name;
            this.unitPrice = null;
            this.quantity = null;
            this.revenue = null;
            this.attribute1 = null;
            this.attribute2 = null;
            this.attribute3 = null;
            this.attribute4 = null;
            this.attribute5 = null;
        }
    }

    public class TuneLocation
    {
        public double altitude;
        public double latitude;
        public double longitude;
    }

    public class TuneInAppMessageExperimentDetails : TuneExperimentDetails
    {
        /// <summary>
        /// Either platform's details go to the base constructor unchanged.
        /// </summary>
        public TuneInAppMessageExperimentDetails(AndroidJavaObject experimentDetails) : base(experimentDetails) { }
        public TuneInAppMessageExperimentDetails(TuneInAppMessageExperimentDetailsIos experimentDetails) : base(experimentDetails) { }
    }

    [Serializable]
    public class TuneSerializablePowerHookDictionaryIos
    {
        /// <summary>
        /// Unity serialization cannot hold a Dictionary, so one is kept as a keys array and a
        /// values array.
        /// </summary>
        public string[] keys;
        public TunePowerHookExperimentDetailsIos[] values;
    }

    [Serializable]
    public class TuneSerializableInAppMessageDictionaryIos
    {
        public string[] keys;
        public TuneInAppMessageExperimentDetailsIos[] values;
    }

    [Serializable]
    public class TunePowerHookExperimentDetailsIos : TuneExperimentDetailsIos
    {
        /// <summary>
        /// Kept as a string, not a bool.
        /// </summary>
        public string is_running;
    }

    [Serializable]
    public class TuneInAppMessageExperimentDetailsIos : TuneExperimentDetailsIos { }

    [Serializable]
    public class Variation
    {
        public string id;
        public string name;
        public string letter;
    }

    public class TunePushInfo
    {
        public string campaignId;
        public string pushId;
        public Dictionary<string, string> extrasPayload;

        public TunePushInfo(string campaignId, string pushId, Dictionary<string, string> extrasPayload)
        {
            this.campaignId = campaignId;
            this.pushId = pushId;
            // Stores the caller's dictionary instance, so later changes to it show here too.
            this.extrasPayload = extrasPayload;
        }
    }
}

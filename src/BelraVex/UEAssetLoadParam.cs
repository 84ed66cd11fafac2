using System;

namespace BelraVex
{
    /// <summary>
    /// One request to load an asset out of a loaded bundle: which asset, from which bundle, for
    /// which asset manager, whom to call with the result, how urgent it is and how long it stays.
    /// </summary>
    public class UEAssetLoadParam
    {
        public UEAssetLoadParam()
        {
            Priority = LOADPRIORITY.NORMAL;
            StayType = ASSET_STAY_TYPE.USE_LIFE;
        }

        public string Name { get; set; }

        public UEBundle Bundle { get; set; }

        public UEAssetMan AssetMan { get; set; }

        public Action<string, object> CallAction { get; set; }

        public LOADPRIORITY Priority { get; set; }

        public ASSET_STAY_TYPE StayType { get; set; }
    }
}

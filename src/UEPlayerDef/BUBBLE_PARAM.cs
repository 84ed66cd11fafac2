namespace UEPlayerDef
{
    /// <summary>
    /// Negative placement codes given in place of the source object id of a bubble text: -1 puts
    /// the bubble at the name hanger, BUBBLE_FROM_FOOT at the feet.
    /// </summary>
    public enum BUBBLE_PARAM
    {
        BUBBLE_FROM_FOOT = -2,
    }
}

/*
 * Holds the bit values of a reward-status mask: one bit for the leader level award and one bit for
 * each VIP level from 1 to 20. SPREAD_AWARD_MASK_ARRAY lists the VIP bits in order, so a VIP level
 * finds its bit by indexing with the level minus one.
 */
using UnityEngine;

public class UESpreadDef
{
    //奻験寡瘻MASK
    public enum SPREAD_AWARD_MASK
    {
        /// <summary>
        /// Bits 0 to 3 have no member in this enum.
        /// </summary>
        MASK_SPREAD_LEADER_LEVEL_AWARD      = (1 << 4),    //輝除離謄音 16

        //謄堪爾VIP議飛伏  葎謄堪爾議奻験寡瘻
        MASK_SPREAD_LEADER_VIP1             = (1 << 5),    //32
        /// <summary>
        /// VIP level n uses bit n + 4, so VIP2 is 1 &lt;&lt; 6 = 64.
        /// </summary>
        MASK_SPREAD_LEADER_VIP2             = (1 << 6),    //64
        MASK_SPREAD_LEADER_VIP3             = (1 << 7),    //128
        MASK_SPREAD_LEADER_VIP4             = (1 << 8),    //256
        MASK_SPREAD_LEADER_VIP5             = (1 << 9),    //512
        MASK_SPREAD_LEADER_VIP6             = (1 << 10),   //1024
        MASK_SPREAD_LEADER_VIP7             = (1 << 11),   //2048
        MASK_SPREAD_LEADER_VIP8             = (1 << 12),   //4096
        MASK_SPREAD_LEADER_VIP9             = (1 << 13),   //8192
        MASK_SPREAD_LEADER_VIP10            = (1 << 14),   //16384
        MASK_SPREAD_LEADER_VIP11            = (1 << 15),   //32768
        MASK_SPREAD_LEADER_VIP12            = (1 << 16),   //65536
        MASK_SPREAD_LEADER_VIP13            = (1 << 17),   //131072
        MASK_SPREAD_LEADER_VIP14            = (1 << 18),   //262144
        MASK_SPREAD_LEADER_VIP15            = (1 << 19),   //524288
        MASK_SPREAD_LEADER_VIP16            = (1 << 20),   //1048576
        MASK_SPREAD_LEADER_VIP17            = (1 << 21),   //2097152
        MASK_SPREAD_LEADER_VIP18            = (1 << 22),   //4194304
        MASK_SPREAD_LEADER_VIP19            = (1 << 23),   //8388608 
        /// <summary>
        /// VIP20 at bit 24 is the highest bit used, well inside the range of a 32-bit int.
        /// </summary>
        MASK_SPREAD_LEADER_VIP20            = (1 << 24),   //16777216
    }

    /// <summary>
    /// Index i holds the bit for VIP level i + 1; for example, VIP3 is at index 2 and equals 128.
    /// The level award bit is not in the array, and a level outside 1 to 20 gives an index outside
    /// 0 to 19.
    /// </summary>
    public static int[] SPREAD_AWARD_MASK_ARRAY = new int[]
    {
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP1),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP2),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP3),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP4),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP5),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP6),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP7),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP8),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP9),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP10),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP11),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP12),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP13),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP14),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP15),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP16),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP17),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP18),
        ((int)SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP19),
        ((int) SPREAD_AWARD_MASK.MASK_SPREAD_LEADER_VIP20),    
    };
}

/*
 * Holds shared skill constants: two limits of 16, and COMBO_MASK bit flags in which the low four
 * bits mark phases (0xF is all four) and 0xF0 covers the upper nibble.
 */
namespace GNETSKILL
{
    public class MiscDef
    {
        public const int PERFORM_MAX = 16;
        public const int DISPLAY_MAX = 16;
    }

    public class COMBO_MASK
    {
        public const int COMBOMASK_PHASE1 = 0x1;
        public const int COMBOMASK_PHASE2 = 0x2;
        public const int COMBOMASK_PHASE3 = 0x4;
        public const int COMBOMASK_PHASE4 = 0x8;
        public const int COMBOMASK_PHASE_ALL = 0xF;
        public const int COMBOMASK_LINK = 0x10;
        public const int COMBOMASK_REPLACE = 0x20;
        public const int COMBOMASK_NOTEFFECT = 0x40;
        public const int COMBOMASK_EXTRA_ALL = 0xF0;
    }
}

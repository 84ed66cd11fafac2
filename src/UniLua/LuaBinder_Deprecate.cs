namespace UniLua
{
    public delegate string PathHook( string filename );

    /// <summary>
    /// Expression kinds for the Lua code generator; the inline notes say which field holds the
    /// value.
    /// </summary>
    public enum ExpKind
    {
        VVOID, /* no value */
        VNIL,
        VTRUE,
        VFALSE,
        VK, /* info = index of constant in 'k' */
        VKNUM, /* nval = numerical value */
        VNONRELOC, /* info = result register */
        VLOCAL, /* info = local register */
        VUPVAL, /* info = index of upvalue in 'upvalues' */
        VINDEXED, /* t = table register/upvalue; idx = index R/K */
        VJMP, /* info = instruction pc */
        VRELOCABLE, /* info = instruction pc */
        VCALL, /* info = instruction pc */
        VVARARG, /* info = instruction pc */
    };

    /// <summary>
    /// NOBINOPR stays last and means "not a binary operator".
    /// </summary>
    public enum BinOpr
    {
        ADD,
        SUB,
        MUL,
        DIV,
        MOD,
        POW,
        CONCAT,
        EQ,
        LT,
        LE,
        NE,
        GT,
        GE,
        AND,
        OR,
        NOBINOPR,
    }

    /// <summary>
    /// NOUNOPR likewise means "not a unary operator".
    /// </summary>
    public enum UnOpr
    {
        MINUS,
        NOT,
        LEN,
        NOUNOPR,
    }

    /// <summary>
    /// Instruction layouts; iAsBx holds a signed Bx.
    /// </summary>
    internal enum OpMode
    {
        iABC,
        iABx,
        iAsBx,
        iAx
    }

    internal enum OpArgMask
    {
        OpArgN,  /* argument is not used */
        OpArgU,  /* argument is used */
        OpArgR,  /* argument is a register or a jump offset */
        OpArgK,  /* argument is a constant or register/constant */
    }

    /// <summary>
    /// TMode marks a test whose next instruction is a jump; AMode marks that register A is written.
    /// </summary>
    internal struct OpCodeMode
    {
        public bool TMode;
        public bool AMode;
        public OpArgMask BMode;
        public OpArgMask CMode;
        public OpMode OpMode;
    }
}

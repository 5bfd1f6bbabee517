/*
 * Each enum sits alone in a namespace of its own name, so a member is written in full as
 * NOXLineCapType.NOXLineCapType.Round. Every enum starts at 0 and counts up by one in declared
 * order.
 */
namespace CalbeVik.NOXFragmentTypeType{

    public enum NOXFragmentTypeType {
        Content = 0,
        Header,
        Footer,
    }
}

namespace CalbeVik.NOXDashCapType{

    /// <summary>
    /// Same names and numbers as NOXLineCapType below.
    /// </summary>
    public enum NOXDashCapType {
        Flat = 0,
        Round,
        Square,
        Triangle,
    }
}

namespace CalbeVik.NOXViewUnitsType{

    /// <summary>
    /// Absolute is the only member, so 0 is its one defined value; NOXMappingModeType and
    /// NOXEdgeModeType are built the same way.
    /// </summary>
    public enum NOXViewUnitsType {
        Absolute = 0,
    }
}

namespace CalbeVik.NOXClrIntModeType{

    public enum NOXClrIntModeType {
        ScRgbLinearInterpolation = 0,
        SRgbLinearInterpolation,
    }
}

namespace CalbeVik.NOXLineCapType{

    public enum NOXLineCapType {
        Flat = 0,
        Round,
        Square,
        Triangle,
    }
}

namespace CalbeVik.NOXMappingModeType{

    public enum NOXMappingModeType {
        Absolute = 0,
    }
}

namespace CalbeVik.NOXLineJoinType{

    public enum NOXLineJoinType {
        Miter = 0,
        Bevel,
        Round,
    }
}

namespace CalbeVik.NOXSpreadMethodType{

    public enum NOXSpreadMethodType {
        Pad = 0,
        Reflect,
        Repeat,
    }
}

namespace CalbeVik.NOXStyleSimulationsType{

    public enum NOXStyleSimulationsType {
        None = 0,
        ItalicSimulation,
        BoldSimulation,
        BoldItalicSimulation,
    }
}

namespace CalbeVik.NOXTileModeType{

    /// <summary>
    /// Five tile modes, None at 0 through FlipXY at 4.
    /// </summary>
    public enum NOXTileModeType {
        None = 0,
        Tile,
        FlipX,
        FlipY,
        FlipXY,
    }
}

namespace CalbeVik.NOXSweepDirectionType{

    public enum NOXSweepDirectionType {
        Clockwise = 0,
        Counterclockwise,
    }
}

namespace CalbeVik.NOXFillRuleType{

    public enum NOXFillRuleType {
        EvenOdd = 0,
        NonZero,
    }
}

namespace CalbeVik.NOXEdgeModeType{

    public enum NOXEdgeModeType {
        Aliased = 0,
    }
}

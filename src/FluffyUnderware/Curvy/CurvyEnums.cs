/// <summary>
/// Option enums for Curvy splines: clamping, the initial up vector, interpolation, orientation,
/// swirl, clone-builder mode and, in FluffyUnderware.Curvy, which Unity update callback to use.
/// </summary>
public enum CurvyClamping
{
    Clamp = 0,
    Loop = 1,
    PingPong = 2,
}

public enum CurvyInitialUpDefinition
{
    ControlPoint = 0,
    MinAxis = 1,
}

public enum CurvyInterpolation
{
    Linear = 0,
    CatmulRom = 1,
    TCB = 2,
    Bezier = 3,
}

public enum CurvyOrientation
{
    None = 0,
    Tangent = 1,
    ControlPoints = 2,
}

public enum CurvyOrientationSwirl
{
    None = 0,
    Segment = 1,
    Spline = 2,
}

public enum SplinePathCloneBuilderMode
{
    CloneIndividual = 0,
    CloneGroup = 1,
}

namespace FluffyUnderware.Curvy
{
    public enum CurvyUpdateMethod
    {
        Update = 0,
        LateUpdate = 1,
        FixedUpdate = 2,
    }
}

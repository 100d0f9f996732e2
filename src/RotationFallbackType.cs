/// <summary>
/// Names three rotation sources: a quaternion, orientation with acceleration, or the magnetic
/// field.
/// </summary>
public enum RotationFallbackType
{
    RotationQuaternion,
    OrientationAndAcceleration,
    MagneticField
}

/// <summary>
/// Grade (stars) of a finished instance, 1 to 3.
/// </summary>
public enum INSTANCE_GRADE
{
    THE_BEST_GRADE = 3,
}

/// <summary>
/// Lists the three intersection outcomes: None, Inside and Intersecting.
/// </summary>
public enum dfIntersectionType
{

    None,

    Inside,

    Intersecting

}

/// <summary>
/// Access to the database of an older version of the app; only held by SaveData2.
/// </summary>
public class ORMAccessOld
{
}

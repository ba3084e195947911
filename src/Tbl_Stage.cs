/// <summary>
/// A row of ORMAccess's table: a user stage and the best stars it was cleared with.
/// </summary>
public class Tbl_Stage
{
	public int Stage_Id;
	public int Stage_Data;
}

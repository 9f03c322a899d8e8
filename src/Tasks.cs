/// <summary>
/// One goal of a stage: what is measured and the value that reaches it.
/// </summary>
[System.Serializable]
public class Tasks
{
	public string taskName;
	public float taskTargetValue;
}

/// <summary>
/// Where a mission stands; serialized as its int.
/// </summary>
public enum MissionStatus {
	active,
	achievement,
	completed
}

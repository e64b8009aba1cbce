/// <summary>
/// Which work runs: Generic always, the others only while PuppetMaster.gameState is that state.
/// </summary>
public enum ActiveState {
	Generic,
	Play,
	Pause,
	Interface
}

/// <summary>
/// App-wide settings held by Master.
/// </summary>
public class Global {
}

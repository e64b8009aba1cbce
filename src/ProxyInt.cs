/// <summary>
/// A named int carried by an object.
/// </summary>
public class ProxyInt : Proxy {
	public int value;
}

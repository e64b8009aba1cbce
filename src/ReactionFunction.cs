public class ReactionFunction : UIReaction
{
    public string function;

    System.Reflection.MethodInfo method;

    private void Awake()
    {
        // The method is looked up once by name on FPI's runtime type; a name that matches no
        // public method leaves method null and the later Invoke throws.
        method = FPI.instance.GetType().GetMethod(function);
    }

    override public void onCalled(UnityEngine.GameObject go, bool instant)
    {
        // The target method must take exactly one UI parameter; the clicked object's UI component
        // is passed, or null if it has none.
        method.Invoke(FPI.instance, new object[] { go.GetComponent<UI>() });
    }
}

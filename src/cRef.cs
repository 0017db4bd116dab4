/// <summary>
/// An empty class: it declares no fields, methods or behaviour.
/// </summary>
public class cRef
{
}

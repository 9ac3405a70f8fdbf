/// <summary>
/// Marks a method that may be called as a signal. Nothing reads it.
/// </summary>
public class SignalAttribute : System.Attribute {
}

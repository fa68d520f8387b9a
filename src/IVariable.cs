/// <summary>
/// A holder exposing one untyped Value that can be read and written.
/// </summary>
public interface IVariable
{
	object Value { get; set; }
}

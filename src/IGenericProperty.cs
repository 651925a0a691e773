/// <summary>
/// Exposes a read-only property name.
/// </summary>
public interface IGenericProperty
{
	string propertyName { get; }
}

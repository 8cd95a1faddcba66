/// <summary>
/// Contract for objects that react to Explode, as CarFunction does by destroying itself.
/// </summary>
public interface IExplodable
{
	void Explode();
}

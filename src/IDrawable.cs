/// <summary>
/// Anything GUIManager can draw.
/// </summary>
public interface IDrawable
{
	void Draw();
}

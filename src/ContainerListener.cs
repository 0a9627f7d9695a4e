/// <summary>
/// Told by a SimpleGUIContainer when it is about to show, has shown, is about to hide, or its
/// selection changed.
/// </summary>
public interface ContainerListener
{
	void preShowContents(SimpleGUIContainer container);

	void postShowContents(SimpleGUIContainer container);

	void preHideContents(SimpleGUIContainer container);

	void selectionChanged(SimpleGUIContainer container);
}

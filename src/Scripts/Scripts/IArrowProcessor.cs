/// <summary>
/// Implementers handle left and right arrow clicks, one method each.
/// </summary>
public interface IArrowProcessor
{
    void processLeftArrowClick();
    void processRightArrowClick();
}

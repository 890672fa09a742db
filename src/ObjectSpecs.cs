/// <summary>
/// The name, description and price of one carousel slot, shown by MultiCarouselsController.
/// </summary>
[System.Serializable]
public class ObjectSpecs
{
    public string objectNameText;
    public string objectDescripText;
    public int objectPrice;
}

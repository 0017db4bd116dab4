/// <summary>
/// Holds one slot of the fixed visual log: its index never changes, while type, text and the active
/// flag are copied in as messages shift through the slots.
/// </summary>
public class cVisualLogEntry
{
    public bool mIsActive = false;
    public int mIndexInDatabase;
    public int mType = 0;
    public string mText;

    public cVisualLogEntry(int indexIn)
    {
        mIndexInDatabase = indexIn;
    }

    public void setActive(bool valIn)
    {
        mIsActive = valIn;
    }

    /// <summary>
    /// Copies the contents but keeps this slot's own index.
    /// </summary>
    public void set(cVisualLogEntry entry)
    {
        mIsActive = entry.mIsActive;
        mType = entry.mType;
        mText = entry.mText;
    }

    public void set(int type, ref string text)
    {
        mType = type;
        mText = text;
    }
}

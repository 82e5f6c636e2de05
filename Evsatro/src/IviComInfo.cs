/// <summary>
/// Holds one IVI-COM driver's prefix, ProgID and supported-models text, all set once by the
/// constructor and read-only afterward; IviComFinder splits SupportedModels on commas to match
/// instrument names.
/// </summary>
public class IviComInfo
{
    private string m_prefix;
    private string m_progId;
    private string m_supportedModels;

    public IviComInfo(string prefix, string progId, string supportedModels)
    {
        m_prefix = prefix;
        m_progId = progId;
        m_supportedModels = supportedModels;
    }

    public string Prefix
    {
        get { return m_prefix; }
    }

    public string ProgId
    {
        get { return m_progId; }
    }

    public string SupportedModels
    {
        get { return m_supportedModels; }
    }
}

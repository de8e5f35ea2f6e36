//该脚本用于刷新时字符与刷新值的配对
public class keyValueUpdate
{
    private string _Key;
    private object _Values;
    /// <summary>
    /// Stores the pair as given; neither value can change afterwards, since both properties expose
    /// only getters.
    /// </summary>
    public keyValueUpdate(string key, object valueObj)
    {
        this._Key = key;
        this._Values = valueObj;
    }
    public string Key
    {
        get
        {
            return _Key;
        }
    }
    public object Values
    {
        get
        {
            return _Values;
        }
    }
}

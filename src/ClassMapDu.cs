namespace mapData
{
    /// <summary>
    /// 地图基类,csMap不调用其成员
    /// </summary>
    public class ClassMapDu
    {
    }
}

using System.Data;

namespace ClassCS
{
    /// <summary>
    /// 公共数据
    /// </summary>
    public class csPublic
    {
        /// <summary>
        /// 登录用户,由调用程序登录后填写;DictUser表第0行的iNo_User为用户编号
        /// </summary>
        public static DataSet pdsUser = new DataSet();
    }
}

namespace Common.Data
{

    /// <summary>
    /// 输入密码的所使用的Tag
    /// </summary>
    public class PasswordTag
    {

        /// <summary>
        /// 右边密码
        /// </summary>
        public string rightPassword { get; set; }

        /// <summary>
        /// 输入的密码
        /// </summary>
        public string inputPassword { get; set; }
    }
}

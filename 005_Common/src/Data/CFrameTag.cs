/*
 * Its only property is set by CFrame's constructor when the presenter is created.
 */
namespace Common.Data
{
    /// <summary>
    /// 放在TransitionPresenter的Tag中，记录它所属的框架控件（CFrame）
    /// </summary>
    public class CFrameTag
    {
        public Model.DControl currDControl { get; set; }
    }
}

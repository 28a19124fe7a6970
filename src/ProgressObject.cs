namespace Utils
{
    public class ProgressObject
    {
        /// <summary>
        /// Set while an ErrMsg dialog is up, so that progress windows can keep out of its way.
        /// </summary>
        public static bool globalHideFlag;
    }
}

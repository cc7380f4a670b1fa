/*
 * Empty class with only a parameterless constructor and no behavior.
 */
using System.Windows.Controls;

namespace Common.util
{
    public class ButtonSoundUtil
    {
        public ButtonSoundUtil()
        {            
        }
    }
}

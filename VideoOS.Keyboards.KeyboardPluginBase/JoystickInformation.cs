/*
 * A mutable value type holding six PTZ movement amounts, one per direction and zoom sense, plus
 * two text forms of them. Reset and IsPTZStop work on exact zeros. Because it is a struct, calling
 * Reset affects only the copy it is called on.
 */
using System.Text;

namespace VideoOS.Keyboards.KeyboardPluginBase
{
    /// <summary>
    /// Store the actual joystick actions.
    /// </summary>
    public struct JoystickInformation
    {
        public double Left;
        public double Right;
        public double Up;
        public double Down;
        public double ZoomIn;
        public double ZoomOut;

        public JoystickInformation(double left, double right, double up, double down, double zoomin, double zoomout)
        {
            Left = left;
            Right = right;
            Up = up;
            Down = down;
            ZoomIn = zoomin;
            ZoomOut = zoomout;
        }

        public void Reset()
        {
            Left = 0;
            Right = 0;
            Up = 0;
            Down = 0;
            ZoomIn = 0;
            ZoomOut = 0;
        }

        public bool IsPTZStop
        {
            get
            {
                // Exact comparison with zero: any nonzero value, tiny or negative, counts as
                // movement.
                return (Left == 0 && Right == 0 && Up == 0 && Down == 0 && ZoomIn == 0 && ZoomOut == 0);
            }
        }

        public string DisplayName
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // Only positive values are listed, each with at most two decimals; e.g. Left 0.5
                // and ZoomIn 1.234 give "Left:0.5; ZoomIn:1.23; " with a trailing space.
                if (Left > 0)
                    builder.Append(string.Format("Left:{0}; ", Left.ToString("0.##")));
                if (Right > 0)
                    builder.Append(string.Format("Right:{0}; ", Right.ToString("0.##")));
                if (Up > 0)
                    builder.Append(string.Format("Up:{0}; ", Up.ToString("0.##")));
                if (Down > 0)
                    builder.Append(string.Format("Down:{0}; ", Down.ToString("0.##")));
                if (ZoomIn > 0)
                    builder.Append(string.Format("ZoomIn:{0}; ", ZoomIn.ToString("0.##")));
                if (ZoomOut > 0)
                    builder.Append(string.Format("ZoomOut:{0}; ", ZoomOut.ToString("0.##")));

                // Nothing positive was appended, so the text falls back to Stop PTZ.
                if (builder.Length < 1)    //Idle
                    builder.Append("Stop PTZ");

                return builder.ToString();
            }
        }

        #region ToString
        public override string ToString()
        {
            // Unlike DisplayName, lists all six values, zeros included.
            return string.Format("JoystickInformation(Left: {0}; Right: {1}; Up: {2}; Down: {3}; ZoomIn: {4}; ZoomOut: {5};)", 
                Left.ToString("0.##"), Right.ToString("0.##"), Up.ToString("0.##"), Down.ToString("0.##"), ZoomIn.ToString("0.##"), ZoomOut.ToString("0.##"));
        }
        #endregion
    }
}

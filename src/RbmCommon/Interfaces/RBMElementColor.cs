namespace RbmCommon.Interfaces
{
    /// <summary>
    /// Colours an element by how many connections it has: green for few, yellow for more, red for many.
    /// The derived class creates the colours of its own colour type from the shades.
    /// </summary>
    public abstract class RBMElementColor<T>
    {
        public const int YellowFromConnectionCount = 3;
        public const int RedFromConnectionCount    = 6;

        public static (byte, byte, byte) RedShade { get; }    = (220,  53,  69);
        public static (byte, byte, byte) GreenShade { get; }  = ( 40, 167,  69);
        public static (byte, byte, byte) YellowShade { get; } = (255, 193,   7);

        public static T RedColor { get; protected set; }
        public static T GreenColor { get; protected set; }
        public static T YellowColor { get; protected set; }

        public T GetColorByConnectionCount(int connectionCount)
        {
            if (connectionCount >= RedFromConnectionCount)
            {
                return RedColor;
            }

            return connectionCount >= YellowFromConnectionCount ? YellowColor : GreenColor;
        }
    }
}

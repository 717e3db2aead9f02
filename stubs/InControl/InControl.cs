// Stand-in for InControl's InputManager: one device whose left stick the host sets.
namespace InControl
{
    public class TwoAxisInputControl
    {
        public float X, Y;
    }

    public class InputDevice
    {
        public TwoAxisInputControl LeftStick = new TwoAxisInputControl();
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice = new InputDevice();
    }
}

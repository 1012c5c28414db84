// Stand-in for the car-controller package's settings (RCC_Settings): only the steering switch.
public class RCC_Settings
{
    static RCC_Settings settings;
    public bool useSteeringWheelForSteering;

    public static RCC_Settings instance
    {
        get
        {
            if (settings == null)
            {
                settings = new RCC_Settings();
            }
            return settings;
        }
    }
}

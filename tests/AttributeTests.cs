/*
 * Checks that the post-processing editor attributes keep their constructor arguments in public
 * fields, by reading them through reflection off the fields of a nested Settings class.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class AttributeTests
{
    public class Settings
    {
        [Min(0f)]
        public float intensity;
        [GetSet("Intensity")]
        public float intensityValue;
        [TrackballGroup]
        public Color[] wheels;
        [Trackball("GetSlopeValue")]
        public Color slope;
    }

    /// <summary>
    /// The result is null when the field lacks attribute T, which is why the TrackballGroup check
    /// only asserts that it is present.
    /// </summary>
    static T Attribute<T>(string field) where T : System.Attribute
    {
        return typeof(Settings).GetField(field).GetCustomAttribute<T>();
    }

    [Fact]
    public void AttributesCarryTheirValuesOnSettingsFields()
    {
        Assert.Equal(0f, Attribute<MinAttribute>("intensity").min);
        Assert.Equal("Intensity", Attribute<GetSetAttribute>("intensityValue").name);
        Assert.NotNull(Attribute<TrackballGroupAttribute>("wheels"));
        Assert.Equal("GetSlopeValue", Attribute<TrackballAttribute>("slope").method);
    }
}

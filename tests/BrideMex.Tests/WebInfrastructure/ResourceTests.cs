/*
 * Reflects over every public static string property in the resource classes' namespace and
 * requires each one to return a non-empty value.
 */
using System.Reflection;
using BrideMex.Web.Infrastructure.Resources;

namespace BrideMex.Tests.WebInfrastructure;

public class ResourceTests
{
    [Fact]
    public void EveryResourceStringResolves()
    {
        var properties = typeof(TopupVoucherResource).Assembly.GetTypes()
            .Where(t => t.Namespace == typeof(TopupVoucherResource).Namespace)
            .SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Static))
            .Where(p => p.PropertyType == typeof(string)).ToList();

        // Without a lower bound, a scan that matched nothing would pass Assert.All vacuously.
        Assert.True(properties.Count > 500);
        // The failure message names the property as Type.Property.
        Assert.All(properties, p => Assert.False(string.IsNullOrEmpty((string?)p.GetValue(null)), p.DeclaringType!.Name + "." + p.Name));
    }
}

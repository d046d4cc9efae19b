/*
 * Turns an enum value into readable text from a DescriptionAttribute or a DisplayAttribute on its
 * field. When the attribute is absent, it falls back to the lowercase member name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Resources;

namespace BrideMex.Account.Application.Common.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class EnumerationExtension
    {
        /// <returns>
        /// Using System.ComponentModel.DescriptionAttribute, it gets description of a enum value
        /// </returns>
        public static string ToDescriptionString(this Enum enumValue)
        {
            try
            {
                // GetMember looks up the field by the value's name. For a value that matches no
                // single member, such as a combined flags value, First throws, and the catch below
                // turns that into an empty string.
                var attributes = enumValue
                .GetType().GetMember(enumValue.ToString()).First()
                    .GetCustomAttribute<DescriptionAttribute>(false);

                // Example: a member named Active with no attribute yields "active".
                return attributes?.Description ?? enumValue.ToString().ToLower();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <returns>
        /// Using System.ComponentModel.DataAnnotations.DisplayAttribute, it gets name of a enum value
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static string ToDisplayString(this Enum enumValue)
        {
            var attributes = enumValue
                .GetType().GetMember(enumValue.ToString()).First()
                    .GetCustomAttribute<DisplayAttribute>(false);

            if (attributes is not null)
            {
                // The display text is read as a resource key from the attribute's ResourceType, so
                // the attribute must set both ResourceType and Name.
                var resourceManager = new ResourceManager(attributes.ResourceType!);
                return resourceManager.GetString(attributes.Name!)!;
            }

            return enumValue.ToString().ToLower();
        }
    }
}

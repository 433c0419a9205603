/*
 * Marks a parameter, property or field for injection that may be skipped. Each constructor sets
 * IsOptional to true, and some also set the identifier or the source.
 */
using ModestTree;
using ModestTree.Util;

namespace Zenject
{
    [System.AttributeUsage(System.AttributeTargets.Parameter | System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = false)]
    public class InjectOptionalAttribute : InjectAttributeBase
    {
        /// <summary>
        /// SourceType keeps its default value.
        /// </summary>
        public InjectOptionalAttribute(string identifier)
        {
            Identifier = identifier;
            IsOptional = true;
        }

        /// <summary>
        /// The identifier stays null.
        /// </summary>
        public InjectOptionalAttribute(InjectSources sourceType)
        {
            SourceType = sourceType;
            IsOptional = true;
        }

        public InjectOptionalAttribute(string identifier, InjectSources sourceType)
        {
            Identifier = identifier;
            SourceType = sourceType;
            IsOptional = true;
        }

        /// <summary>
        /// Leaves both the identifier and the source at their defaults.
        /// </summary>
        public InjectOptionalAttribute()
        {
            IsOptional = true;
        }
    }
}

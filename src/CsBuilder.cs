/*
 * Turns the attribute-tagged properties of a derived builder into one key/value string.
 * CreateConnectionString first calls CreateProperties. That method reflects over the runtime type
 * and reads each property that carries a CsBuilderProperty attribute. It drops values equal to the
 * declared default, checks or clamps the rest against Min and Max, and stores "key=value" entries
 * in Properties. The entries are then joined with the separator. ToString takes the same path, so
 * each call rebuilds the list from the current property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CsBuilderApi
{
    /// <summary>
    ///     A Connectionstring builder for databases
    /// </summary>
    public abstract class CsBuilder
    {
        /// <summary>
        /// Text placed between a key and its value in each entry.
        /// </summary>
        private readonly string _equalString;
        private readonly string _seperatorString;

        /// <summary>
        /// Both delimiters are fixed at construction. The SQL builders take the defaults, which
        /// gives entries such as "Pooling=False" joined by ";".
        /// </summary>
        protected CsBuilder(string equalString = "=", string seperatorString = ";")
        {
            _equalString = equalString;
            _seperatorString = seperatorString;
        }

        /// <summary>
        ///     All properties for the consutructed connectionstring
        /// </summary>
        public List<string> Properties { get; set; }

        /// <summary>
        ///     Allows you to build the connectionstring
        /// </summary>
        /// <returns>The customized connectionstring</returns>
        public virtual string CreateConnectionString()
        {
            var cs = string.Empty;

            // Properties is replaced on each call, so it must be filled before the loop reads it;
            // before the first build it is null.
            CreateProperties();

            for (var i = 0; i < Properties.Count; i++)
            {
                // The separator follows every entry but the last. Entries "A=1" and "B=2" give
                // "A=1;B=2" with no trailing ";", and an empty list gives an empty string.
                if (i != Properties.Count -1)
                    cs = cs + Properties[i] + _seperatorString;
                else
                    cs += Properties[i];
            }

            return cs;
        }

        /// <summary>
        /// Rebuilds Properties from scratch on every call, so repeated builds never accumulate
        /// entries.
        /// </summary>
        internal void CreateProperties()
        {
            Properties = new List<string>();
            // Reflection on the runtime type picks up attributed properties declared in subclasses
            // and in their bases. Entries follow the order that reflection returns them in.
            var derivedProperties = GetType().GetRuntimeProperties();

            foreach (var derivedProperty in derivedProperties)
            {
                var attributes = derivedProperty.GetCustomAttributes(true);
                foreach (var attribute in attributes)
                {
                    var csProperty = attribute as CsBuilderProperty;

                    // Other attributes are skipped, so a property with no CsBuilderProperty adds
                    // nothing.
                    if (csProperty == null)
                        continue;

                    var propertyValueObject = derivedProperty.GetValue(this, null);

                    var value = string.Empty;

                    // A null value, such as an unset int? property, leaves value empty, so the key
                    // is left out unless the attribute marks it required.
                    if (propertyValueObject != null)
                    {
                        value = propertyValueObject.ToString();

                        if (propertyValueObject is bool)
                        {
                            // A bool equal to its DefaultBoolean is dropped; otherwise
                            // bool.ToString gives "True" or "False".
                            if (csProperty.HaveDefaultValue() && (bool) propertyValueObject == csProperty.DefaultBoolean)
                                value = string.Empty;
                        }
                        else if (propertyValueObject is string)
                        {
                            // Strings are matched to the default case-insensitively, so
                            // "readwrite" is dropped just like "ReadWrite". Length limits are
                            // checked only when the value differs from the default.
                            if (csProperty.HaveDefaultValue() && value.ToLower() == csProperty.DefaultString.ToLower())
                                value = string.Empty;
                            else
                            {
                                // Strings outside Min or Max are rejected with an exception,
                                // unlike numbers, which are clamped below.
                                if (csProperty.HaveMinimumValue())
                                    if (value.Length < csProperty.Min)
                                        throw new ArgumentOutOfRangeException(string.Format("String {0} ist to short. Minimum is {1}",
                                            derivedProperty.Name, csProperty.Min));

                                if (csProperty.HaveMaximumValue())
                                {
                                    if (value.Length > csProperty.Max)
                                        throw new ArgumentOutOfRangeException(string.Format("String {0} ist to long. Maximum is {1}",
                                              derivedProperty.Name, csProperty.Max));
                                }
                            }
                        }
                        else
                        {
                            // Every other value is compared as a double, so int? properties
                            // holding a value go through the same checks.
                            var number = Convert.ToDouble(propertyValueObject);

                            if (csProperty.HaveDefaultValue() && number == csProperty.DefaultNumber)
                                value = string.Empty;
                            else
                            {
                                // Out-of-range numbers are replaced by the bound rather than
                                // rejected. With Min 0, Max 32768 and default 15, a timeout of
                                // 40000 becomes "32768", -5 becomes "0", and 15 is omitted.
                                if (csProperty.HaveMinimumValue())
                                    if (number < csProperty.Min)
                                        value = csProperty.Min.ToString();


                                if (csProperty.HaveMaximumValue())
                                    if (number > csProperty.Max)
                                        value = csProperty.Max.ToString();
                            }
                        }
                    }

                    // Empty strings are treated like null, so a property set to "" is also
                    // omitted.
                    if (!string.IsNullOrEmpty(value))
                    {
                        Properties.Add(string.Format("{0}{1}{2}",
                            csProperty.KeyName, _equalString, value));
                    }
                    else if (csProperty.IsRequired && string.IsNullOrEmpty(value))
                    {
                        throw new ArgumentException(string.Format("Property \"{0}\" is requiered!", csProperty.KeyName));
                    }
                }
            }
        }

        /// <summary>
        /// Printing the builder produces the full connection string, which runs all the checks and
        /// can throw.
        /// </summary>
        public override string ToString()
        {
            return CreateConnectionString();
        }
    }
}

/*
 * Attribute that tells CsBuilder which key a property maps to and how its value is filtered. It
 * can hold a default value that suppresses the entry, Min and Max bounds, and whether an empty
 * value is an error. Min, Max and the three defaults each record in their setter that they were
 * given. An unset double or bool can't otherwise be told apart from 0 or false.
 */
using System;

namespace CsBuilderApi
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CsBuilderProperty : Attribute
    {
        private bool _defaultBoolean;
        private double _defaultNumber;
        private string _defaultString;
        /// <summary>
        /// One flag covers all three default kinds; CsBuilder picks which default to compare by the
        /// runtime type of the value.
        /// </summary>
        private bool _defaultValueSet;
        private bool _haveMax;
        private bool _haveMin;
        private double _max;
        private double _min;
        private bool _isRequired;


        public CsBuilderProperty(string keyName)
        {
            KeyName = keyName;
        }

        public bool IsRequired
        {
            get { return _isRequired; }
            // The conflict check runs only in this setter, so it fires only when a default was
            // applied before IsRequired. The default setters do no such check.
            set
            {
                _isRequired = value;
                if (IsRequired && _defaultValueSet)
                    throw new InvalidOperationException(string.Format("CsBuilderProperty: {0} and Default value can not be set at same time!",
                        nameof(IsRequired)));
            }
        }

        /// <summary>
        ///     Minimmum Value for your parameter.
        /// </summary>
        public double Min
        {
            get { return _min; }
            // Setting Min, even to 0, turns the lower bound on, because CsBuilder tests the flag
            // and not the value.
            set
            {
                _min = value;
                _haveMin = true;
            }
        }


        /// <summary>
        ///     Maximum Value for your parameter
        /// </summary>
        public double Max
        {
            get { return _max; }
            set
            {
                // Same pattern as Min: any assignment, including 0, enables the upper bound.
                _max = value;
                _haveMax = true;
            }
        }

        public double DefaultNumber
        {
            get { return _defaultNumber; }
            set
            {
                _defaultNumber = value;
                _defaultValueSet = true;
            }
        }

        public string DefaultString
        {
            get { return _defaultString; }
            set
            {
                _defaultString = value;
                _defaultValueSet = true;
            }
        }

        public bool DefaultBoolean
        {
            get { return _defaultBoolean; }
            set
            {
                _defaultBoolean = value;
                _defaultValueSet = true;
            }
        }

        /// <summary>
        ///     Key in Connectionstring
        /// </summary>
        public string KeyName { get; set; }
        

        public bool HaveMaximumValue()
        {
            return _haveMax;
        }

        public bool HaveMinimumValue()
        {
            return _haveMin;
        }

        public bool HaveDefaultValue()
        {
            return _defaultValueSet;
        }
    }
}

/*
 * Holds one named field value with its length, numeric type code, sync direction and agency
 * moniker. The typed constructors reset the field through Init, then set the name, value and a
 * type code chosen by the value's C# type.
 */
using System;

namespace Welririx.GIS
{
    [Serializable()]
    public class GISField
    {
        #region variables
        private string _name;
        /// <summary>
        /// Declared as object so it can hold either the string or the boxed int that the
        /// constructors store.
        /// </summary>
        private object _value;
        private int _length;
        private ushort _type;
        private SyncDirectionType _direction;
        private string _agencyMoniker = String.Empty;
        #endregion

        #region public properties
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        public ushort Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public SyncDirectionType SyncDirection
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
            }
        }

        public String AgencyMoniker
        {
            get { return _agencyMoniker; }
            set { _agencyMoniker = value; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Resets every member except the agency moniker, which keeps its value and starts as an
        /// empty string. Direction becomes INVALIDDIRECTION until a caller sets SyncDirection.
        /// </summary>
        public void Init()
        {
            _name = null;
            _value = null;
            _length = 0;
            _type = 0;
            _direction = SyncDirectionType.INVALIDDIRECTION;
        }
        #endregion

        #region constructors
        public GISField()
        {
            this.Init();
        }

        public GISField(string name, string value)
        {
            this.Init();
            this.Name = name;
            // Written as the literal 8, while the int constructor takes its code from
            // GISFieldType.Int32.
            this.Type = 8;
            this.Value = value;
        }

        public GISField(string name, int value)
        {
            this.Init();
            this.Name = name;
            this.Type = GISFieldType.Int32;
            this.Value = value;
        }
        #endregion
    }
}

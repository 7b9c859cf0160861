/*
 * The base of every resource address. An address is made either from a text, such as a remoting
 * object URL, a PCI location or a VISA resource name, or from component addresses, such as the
 * card and the source of a pair. Two addresses are equal when they are of the same type and have
 * the same text or equal components, so an address rebuilt from the same parts, or read back from
 * DiscoveryManager, matches the original. Text is the address's name: a composite address joins
 * its components' texts in brackets. AddressList is the plain list DiscoveryManager hands out.
 */
using System;
using System.Collections;
using System.Text;

namespace Agilent.BasebandStudio
{
    [Serializable]
    public class Address
    {
        private string _Text;
        private Address[] _Components;

        #region Constructors

        public Address(string text)
        {
            _Text = text;
            _Components = new Address[0];
        }

        /// <summary>
        /// A null component is kept as it is, so that the derived constructors can report it with
        /// their own ArgumentNullException.
        /// </summary>
        public Address(params Address[] components)
        {
            _Components = components;
        }

        #endregion

        #region Address Members

        public string Text
        {
            get
            {
                if (_Text != null)
                {
                    return _Text;
                }

                StringBuilder text = new StringBuilder("(");
                for (int i = 0; i < _Components.Length; i++)
                {
                    if (i > 0)
                    {
                        text.Append(", ");
                    }
                    text.Append(_Components[i] == null ? "" : _Components[i].Text);
                }
                return text.Append(")").ToString();
            }
        }

        public override bool Equals(object obj)
        {
            Address other = obj as Address;
            if (other == null || other.GetType() != GetType() || other._Text != _Text
                || other._Components.Length != _Components.Length)
            {
                return false;
            }

            for (int i = 0; i < _Components.Length; i++)
            {
                if (!Equals(_Components[i], other._Components[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return GetType().GetHashCode() ^ (Text == null ? 0 : Text.GetHashCode());
        }

        #endregion
    }

    public class AddressList : IEnumerable
    {
        private ArrayList _Addresses = new ArrayList();

        public void Add(Address address)
        {
            _Addresses.Add(address);
        }

        public IEnumerator GetEnumerator()
        {
            return _Addresses.GetEnumerator();
        }
    }
}

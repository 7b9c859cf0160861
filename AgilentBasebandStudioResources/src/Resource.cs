/*
 * The base resource types. A Resource has an address and can be held by one thread at a time:
 * Acquire waits up to the given time while another thread holds it and says whether the caller got
 * it, and Release gives it back, doing nothing for a thread that does not hold it. An
 * AtomicResource is a single device. A CompositeResource is made of child resources: acquiring it
 * acquires every child that is there, or none of them. ResourceList is the plain list of resources
 * the explorers return and the composites keep their children in.
 */
using System;
using System.Collections;
using System.Threading;

namespace Agilent.BasebandStudio.Resources
{
    public abstract class Resource
    {
        private Address _Address;
        private object _Lock = new object();
        private Thread _Holder = null;

        protected Resource(Address address)
        {
            _Address = address;
        }

        public Address Address
        {
            get { return _Address; }
        }

        public virtual bool Acquire(TimeSpan timeout)
        {
            DateTime deadline = DateTime.Now + timeout;
            lock (_Lock)
            {
                while (_Holder != null)
                {
                    TimeSpan left = deadline - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_Lock, left))
                    {
                        return false;
                    }
                }
                _Holder = Thread.CurrentThread;
                return true;
            }
        }

        public virtual void Release()
        {
            lock (_Lock)
            {
                if (_Holder == Thread.CurrentThread)
                {
                    _Holder = null;
                    Monitor.PulseAll(_Lock);
                }
            }
        }
    }

    public class AtomicResource : Resource
    {
        public AtomicResource(Address address)
            : base(address)
        {
        }
    }

    public class CompositeResource : Resource
    {
        private ResourceList _Children = new ResourceList();

        public CompositeResource(Address address)
            : base(address)
        {
        }

        /// <summary>
        /// A child that could not be found, such as a card that is not there, is held as null.
        /// </summary>
        public ResourceList Children
        {
            get { return _Children; }
        }

        public override bool Acquire(TimeSpan timeout)
        {
            if (!base.Acquire(timeout))
            {
                return false;
            }

            for (int i = 0; i < _Children.Count; i++)
            {
                if (_Children[i] != null && !_Children[i].Acquire(timeout))
                {
                    // Gives back what was taken, so a failed acquire holds nothing.
                    for (int j = 0; j < i; j++)
                    {
                        if (_Children[j] != null)
                        {
                            _Children[j].Release();
                        }
                    }
                    base.Release();
                    return false;
                }
            }
            return true;
        }

        public override void Release()
        {
            foreach (Resource child in _Children)
            {
                if (child != null)
                {
                    child.Release();
                }
            }
            base.Release();
        }
    }

    public class ResourceList : IEnumerable
    {
        private ArrayList _Resources = new ArrayList();

        public Resource this[int index]
        {
            get { return (Resource) _Resources[index]; }
        }

        public int Count
        {
            get { return _Resources.Count; }
        }

        public void Add(Resource resource)
        {
            _Resources.Add(resource);
        }

        public void AddRange(params Resource[] resources)
        {
            _Resources.AddRange(resources);
        }

        public bool Contains(Resource resource)
        {
            return _Resources.Contains(resource);
        }

        public void Remove(Resource resource)
        {
            _Resources.Remove(resource);
        }

        public IEnumerator GetEnumerator()
        {
            return _Resources.GetEnumerator();
        }
    }
}

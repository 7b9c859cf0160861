/*
 * Base class for a simulated device. A derived class implements the U1 and U2 register,
 * configuration and streaming hooks. Start wraps the simulation in a SimulatedMercurySession and
 * publishes it under Name through RemoteMercuryServices, so other processes can discover it. Stop
 * withdraws that publication by the same name.
 */
using Agilent.BasebandStudio.N5101A.Remote;

namespace Agilent.BasebandStudio.N5101A.Simulation
{
    //===============================================================================
    // Base class for simulation implementations. Any gasket-type or particular app
    // simulation should derive from this and implement its methods.
    //===============================================================================

    public abstract class MercurySimulation
    {
        private string _Name;

        public abstract uint OnReadU1Register(MercuryU1Register u1Register);
        public abstract void OnWriteU1Register(MercuryU1Register u1Register, uint value);

        public abstract void OnConfigureU2(byte[] bytes);
        
        public abstract ulong OnReadU2Register(ushort address);
        public abstract void OnWriteU2Register(ushort address, ulong value);
        
        public abstract void OnStreamFromU2(byte[] buffer, int offset, int count);
        public abstract void OnStreamToU2(byte[] buffer, int offset, int count);

        public MercurySimulation(string name)
        {
            _Name = name;
        }

        public string Name
        {
            get { return _Name; }
        }

        public void Start()
        {
            // The name becomes both the registry subkey and the last part of the remoting URI, and
            // "Simulated N5101A" is stored as the session's description.
            RemoteMercuryServices.RegisterSession(new SimulatedMercurySession(this), _Name, "Simulated N5101A");
        }

        public void Stop()
        {
            // Deletes the registry entry and tears down the remoting object and channel that Start
            // set up in this process.
            RemoteMercuryServices.UnregisterSession(_Name);
        }
    }
}

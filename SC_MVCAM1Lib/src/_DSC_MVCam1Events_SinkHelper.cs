/*
 * Receives the control's event calls and relays each one to the .NET handler the sink was built
 * for. The class implements every method of _DSC_MVCam1Events, but a sink holds just one delegate.
 * The other delegate fields stay null, and their methods return without doing anything. All fields
 * are public, so they are set from outside the class, and no method here reads m_dwCookie.
 */
namespace SC_MVCAM1Lib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The sink the event provider advises, one per subscription: it carries one delegate and
    /// forwards that event to it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    internal sealed class _DSC_MVCam1Events_SinkHelper : _DSC_MVCam1Events
    {
        /// <summary>
        /// Stored with the sink; no method of this class reads or writes it.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Null unless this sink was set up for CamClosed; the same holds for each delegate field
        /// below and its event.
        /// </summary>
        public _DSC_MVCam1Events_CamClosedEventHandler m_CamClosedDelegate;
        public _DSC_MVCam1Events_CamErrorEventHandler m_CamErrorDelegate;
        public _DSC_MVCam1Events_CamOpenEventHandler m_CamOpenDelegate;
        public _DSC_MVCam1Events_ConnectionStatusChangedEventHandler m_ConnectionStatusChangedDelegate;
        public _DSC_MVCam1Events_DblClickEventHandler m_DblClickDelegate;
        public _DSC_MVCam1Events_InitializedEventHandler m_InitializedDelegate;
        public _DSC_MVCam1Events_LiveStreamOffEventHandler m_LiveStreamOffDelegate;
        public _DSC_MVCam1Events_LiveStreamOnEventHandler m_LiveStreamOnDelegate;
        public _DSC_MVCam1Events_MouseDownEventHandler m_MouseDownDelegate;
        public _DSC_MVCam1Events_MouseUpEventHandler m_MouseUpDelegate;
        public _DSC_MVCam1Events_NewObjectDetectedEventHandler m_NewObjectDetectedDelegate;
        public _DSC_MVCam1Events_NotifyImageReadyEventHandler m_NotifyImageReadyDelegate;
        public _DSC_MVCam1Events_NotifyImageReadyOnMemoryEventHandler m_NotifyImageReadyOnMemoryDelegate;
        public _DSC_MVCam1Events_ReRegisterUserLicenceEventHandler m_ReRegisterUserLicenceDelegate;

        public void CamClosed()
        {
            // The null check lets one sink class serve any single event. Calls for events this
            // sink was not set up for find a null field and return instead of throwing
            // NullReferenceException.
            if (m_CamClosedDelegate != null)
                m_CamClosedDelegate();
        }

        public void CamError()
        {
            if (m_CamErrorDelegate != null)
                m_CamErrorDelegate();
        }

        public void CamOpen()
        {
            if (m_CamOpenDelegate != null)
                m_CamOpenDelegate();
        }

        public void ConnectionStatusChanged()
        {
            if (m_ConnectionStatusChangedDelegate != null)
                m_ConnectionStatusChangedDelegate();
        }

        public void DblClick()
        {
            if (m_DblClickDelegate != null)
                m_DblClickDelegate();
        }

        public void Initialized()
        {
            if (m_InitializedDelegate != null)
                m_InitializedDelegate();
        }

        public void LiveStreamOff()
        {
            if (m_LiveStreamOffDelegate != null)
                m_LiveStreamOffDelegate();
        }

        public void LiveStreamOn()
        {
            if (m_LiveStreamOnDelegate != null)
                m_LiveStreamOnDelegate();
        }

        public void MouseDown()
        {
            if (m_MouseDownDelegate != null)
                m_MouseDownDelegate();
        }

        public void MouseUp()
        {
            if (m_MouseUpDelegate != null)
                m_MouseUpDelegate();
        }

        public void NewObjectDetected()
        {
            if (m_NewObjectDetectedDelegate != null)
                m_NewObjectDetectedDelegate();
        }

        public void NotifyImageReady()
        {
            // Exceptions from the handler are not caught here, so they propagate back to whoever
            // called NotifyImageReady.
            if (m_NotifyImageReadyDelegate != null)
                m_NotifyImageReadyDelegate();
        }

        public void NotifyImageReadyOnMemory()
        {
            if (m_NotifyImageReadyOnMemoryDelegate != null)
                m_NotifyImageReadyOnMemoryDelegate();
        }

        public void ReRegisterUserLicence()
        {
            // As in every method here, the delegate runs synchronously, so the incoming call
            // returns only after the handler has finished.
            if (m_ReRegisterUserLicenceDelegate != null)
                m_ReRegisterUserLicenceDelegate();
        }
    }
}

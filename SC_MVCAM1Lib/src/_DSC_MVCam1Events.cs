/*
 * Declares the camera control's outgoing events in two forms and ties them together.
 * _DSC_MVCam1Events is the dispatch interface the control calls, with one parameterless method per
 * event. _DSC_MVCam1Events_Event restates the same fourteen notifications as .NET events, each
 * with its own argument-free delegate type. The ComEventInterface attribute links the two through
 * _DSC_MVCam1Events_EventProvider. Its explicit event accessors hand each added or removed handler
 * to the add_ or remove_ method named after that event. A handler attached to one of these events
 * is then run by a sink when the control calls the matching interface method.
 */
namespace SC_MVCAM1Lib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The control's event (source) interface; its connection point calls these on an advised sink.
    /// </summary>
    [Guid("41A452D4-2D0C-4A1C-A3DA-326139F774FD"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSC_MVCam1Events
    {
        /// <summary>
        /// Each method takes and returns nothing, so the delegates below take no arguments either.
        /// An event added here needs a matching .NET event, delegate, provider accessor pair and
        /// sink method, or its calls are never forwarded.
        /// </summary>
        void CamClosed();
        void CamError();
        void CamOpen();
        void ConnectionStatusChanged();
        void DblClick();
        void Initialized();
        void LiveStreamOff();
        void LiveStreamOn();
        void MouseDown();
        void MouseUp();
        void NewObjectDetected();
        /// <summary>
        /// NotifyImageReady and NotifyImageReadyOnMemory are separate methods. A handler on one
        /// does not receive the other, so code that needs both must subscribe to each.
        /// </summary>
        void NotifyImageReady();
        void NotifyImageReadyOnMemory();
        void ReRegisterUserLicence();
    }

    /// <summary>
    /// The .NET event view of _DSC_MVCam1Events, implemented by _DSC_MVCam1Events_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(_DSC_MVCam1Events), typeof(_DSC_MVCam1Events_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DSC_MVCam1Events_Event
    {
        /// <summary>
        /// These delegate types match the delegate fields of _DSC_MVCam1Events_SinkHelper one for
        /// one. That is how a handler attached to an event becomes the delegate the sink calls.
        /// </summary>
        event _DSC_MVCam1Events_CamClosedEventHandler CamClosed;
        event _DSC_MVCam1Events_CamErrorEventHandler CamError;
        event _DSC_MVCam1Events_CamOpenEventHandler CamOpen;
        event _DSC_MVCam1Events_ConnectionStatusChangedEventHandler ConnectionStatusChanged;
        event _DSC_MVCam1Events_DblClickEventHandler DblClick;
        event _DSC_MVCam1Events_InitializedEventHandler Initialized;
        event _DSC_MVCam1Events_LiveStreamOffEventHandler LiveStreamOff;
        event _DSC_MVCam1Events_LiveStreamOnEventHandler LiveStreamOn;
        event _DSC_MVCam1Events_MouseDownEventHandler MouseDown;
        event _DSC_MVCam1Events_MouseUpEventHandler MouseUp;
        event _DSC_MVCam1Events_NewObjectDetectedEventHandler NewObjectDetected;
        event _DSC_MVCam1Events_NotifyImageReadyEventHandler NotifyImageReady;
        event _DSC_MVCam1Events_NotifyImageReadyOnMemoryEventHandler NotifyImageReadyOnMemory;
        event _DSC_MVCam1Events_ReRegisterUserLicenceEventHandler ReRegisterUserLicence;
    }

    // No caller reads event arguments, so the events carry none.
    public delegate void _DSC_MVCam1Events_CamClosedEventHandler();
    /// <summary>
    /// Like CamClosed's delegate, each of these is void and parameterless, matching its interface
    /// method so the sink can call it directly.
    /// </summary>
    public delegate void _DSC_MVCam1Events_CamErrorEventHandler();
    public delegate void _DSC_MVCam1Events_CamOpenEventHandler();
    public delegate void _DSC_MVCam1Events_ConnectionStatusChangedEventHandler();
    public delegate void _DSC_MVCam1Events_DblClickEventHandler();
    public delegate void _DSC_MVCam1Events_InitializedEventHandler();
    public delegate void _DSC_MVCam1Events_LiveStreamOffEventHandler();
    public delegate void _DSC_MVCam1Events_LiveStreamOnEventHandler();
    public delegate void _DSC_MVCam1Events_MouseDownEventHandler();
    public delegate void _DSC_MVCam1Events_MouseUpEventHandler();
    public delegate void _DSC_MVCam1Events_NewObjectDetectedEventHandler();
    public delegate void _DSC_MVCam1Events_NotifyImageReadyEventHandler();
    public delegate void _DSC_MVCam1Events_NotifyImageReadyOnMemoryEventHandler();
    public delegate void _DSC_MVCam1Events_ReRegisterUserLicenceEventHandler();

    /// <summary>
    /// The events of _DSC_MVCam1Events_Event map onto the provider's add_ and remove_ methods.
    /// </summary>
    internal sealed partial class _DSC_MVCam1Events_EventProvider
    {
        /// <summary>
        /// This is an explicit implementation, so the event is reachable only through a
        /// _DSC_MVCam1Events_Event reference, not as a member of the provider itself. Both
        /// accessors pass the handler on unchanged.
        /// </summary>
        event _DSC_MVCam1Events_CamClosedEventHandler _DSC_MVCam1Events_Event.CamClosed
        {
            // Each add hands over one handler; per the sink helper's contract, each subscription
            // gets its own sink carrying just that delegate.
            add { add_CamClosed(value); }
            remove { remove_CamClosed(value); }
        }

        event _DSC_MVCam1Events_CamErrorEventHandler _DSC_MVCam1Events_Event.CamError
        {
            add { add_CamError(value); }
            remove { remove_CamError(value); }
        }

        event _DSC_MVCam1Events_CamOpenEventHandler _DSC_MVCam1Events_Event.CamOpen
        {
            add { add_CamOpen(value); }
            remove { remove_CamOpen(value); }
        }

        event _DSC_MVCam1Events_ConnectionStatusChangedEventHandler _DSC_MVCam1Events_Event.ConnectionStatusChanged
        {
            add { add_ConnectionStatusChanged(value); }
            remove { remove_ConnectionStatusChanged(value); }
        }

        event _DSC_MVCam1Events_DblClickEventHandler _DSC_MVCam1Events_Event.DblClick
        {
            add { add_DblClick(value); }
            remove { remove_DblClick(value); }
        }

        /// <summary>
        /// Every accessor pair in this class has the same shape and differs only in the event name.
        /// Changing an event therefore means changing its add_ and remove_ calls together.
        /// </summary>
        event _DSC_MVCam1Events_InitializedEventHandler _DSC_MVCam1Events_Event.Initialized
        {
            add { add_Initialized(value); }
            remove { remove_Initialized(value); }
        }

        event _DSC_MVCam1Events_LiveStreamOffEventHandler _DSC_MVCam1Events_Event.LiveStreamOff
        {
            add { add_LiveStreamOff(value); }
            remove { remove_LiveStreamOff(value); }
        }

        event _DSC_MVCam1Events_LiveStreamOnEventHandler _DSC_MVCam1Events_Event.LiveStreamOn
        {
            add { add_LiveStreamOn(value); }
            remove { remove_LiveStreamOn(value); }
        }

        event _DSC_MVCam1Events_MouseDownEventHandler _DSC_MVCam1Events_Event.MouseDown
        {
            add { add_MouseDown(value); }
            remove { remove_MouseDown(value); }
        }

        event _DSC_MVCam1Events_MouseUpEventHandler _DSC_MVCam1Events_Event.MouseUp
        {
            add { add_MouseUp(value); }
            remove { remove_MouseUp(value); }
        }

        event _DSC_MVCam1Events_NewObjectDetectedEventHandler _DSC_MVCam1Events_Event.NewObjectDetected
        {
            add { add_NewObjectDetected(value); }
            remove { remove_NewObjectDetected(value); }
        }

        event _DSC_MVCam1Events_NotifyImageReadyEventHandler _DSC_MVCam1Events_Event.NotifyImageReady
        {
            add { add_NotifyImageReady(value); }
            remove { remove_NotifyImageReady(value); }
        }

        event _DSC_MVCam1Events_NotifyImageReadyOnMemoryEventHandler _DSC_MVCam1Events_Event.NotifyImageReadyOnMemory
        {
            add { add_NotifyImageReadyOnMemory(value); }
            remove { remove_NotifyImageReadyOnMemory(value); }
        }

        /// <summary>
        /// ReRegisterUserLicence keeps the same spelling in the interface method, event, delegate,
        /// sink field and accessors. Renaming only one of these breaks the link between them.
        /// </summary>
        event _DSC_MVCam1Events_ReRegisterUserLicenceEventHandler _DSC_MVCam1Events_Event.ReRegisterUserLicence
        {
            add { add_ReRegisterUserLicence(value); }
            remove { remove_ReRegisterUserLicence(value); }
        }
    }
}

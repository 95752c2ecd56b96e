/*
 * Connects .NET event subscriptions to a COM connection point. Each add_ method advises a new
 * _DSC_MVCam1Events_SinkHelper on the container's connection point and stores the returned cookie
 * and the handler in that helper. Each remove_ method finds the first helper holding an equal
 * handler, removes it and unadvises its cookie. Init looks up the connection point lazily on the
 * first add, and m_ConnectionPoint and m_aEventSinkHelpers are set together there and cleared
 * together when the last helper goes, so a later add repeats the lookup. Every add_ and remove_
 * method locks on the provider instance, so they run one at a time.
 */
namespace SC_MVCAM1Lib
{
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    internal sealed partial class _DSC_MVCam1Events_EventProvider : _DSC_MVCam1Events_Event, System.IDisposable
    {
        // Fields
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point found by Init. It is null until the first add_ call and again after the
        /// last helper is removed, and each add_ method tests it to decide whether to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Container passed to the constructor and kept for the provider's lifetime, so Init can
        /// look the connection point up again after it has been released.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        // Methods
        public _DSC_MVCam1Events_EventProvider(object container)
        {
            // The cast throws InvalidCastException if the container does not expose
            // IConnectionPointContainer. No connection is made here; that waits for Init on the
            // first subscription.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Subscribes a CamClosed handler. Each call advises its own helper, so adding the same
        /// handler twice gives two helpers, two cookies and two calls per event, and each
        /// remove_CamClosed call undoes only one of them.
        /// </summary>
        public void add_CamClosed(_DSC_MVCam1Events_CamClosedEventHandler handler)
        {
            // The lock makes Init, Advise and the list update one step with respect to concurrent
            // add_ and remove_ calls for any event, because they all lock on the same instance.
            lock (this)
            {
                // A null connection point means either no subscription yet or the last one was
                // removed; Init restores both the connection point and an empty helper list.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper with the COM object as an event sink and returns the
                // cookie needed later by Unadvise. If Advise throws, the helper never reaches the
                // list.
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                // The cookie lives on the helper because remove_CamClosed reads it back from
                // whichever helper it matches.
                instance.m_dwCookie = pdwCookie;
                // Only the CamClosed delegate is assigned; remove_CamClosed identifies this helper
                // by that field alone.
                instance.m_CamClosedDelegate = handler;
                // The list keeps the helper reachable and is the only place the remove_ methods
                // look for it and its cookie.
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a CamError handler by the same steps as add_CamClosed: lazy Init, one advised
        /// helper per call, cookie and delegate stored on the helper.
        /// </summary>
        public void add_CamError(_DSC_MVCam1Events_CamErrorEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                // The helper is tagged through its CamError field, which is what remove_CamError
                // compares.
                instance.m_CamErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a CamOpen handler; one helper and one COM advisory connection per call.
        /// </summary>
        public void add_CamOpen(_DSC_MVCam1Events_CamOpenEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                // remove_CamOpen later finds this helper through this field and unadvises its
                // cookie.
                instance.m_CamOpenDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a ConnectionStatusChanged handler, running Init first if no connection point
        /// is held.
        /// </summary>
        public void add_ConnectionStatusChanged(_DSC_MVCam1Events_ConnectionStatusChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                // Sets only the ConnectionStatusChanged delegate, the field
                // remove_ConnectionStatusChanged tests.
                instance.m_ConnectionStatusChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a DblClick handler with its own advised helper.
        /// </summary>
        public void add_DblClick(_DSC_MVCam1Events_DblClickEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                // The cookie returned here is the only handle for ending this subscription.
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_DblClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes an Initialized handler; the first subscription of any kind triggers Init.
        /// </summary>
        public void add_Initialized(_DSC_MVCam1Events_InitializedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_InitializedDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a LiveStreamOff handler with its own advised helper and cookie.
        /// </summary>
        public void add_LiveStreamOff(_DSC_MVCam1Events_LiveStreamOffEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_LiveStreamOffDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a LiveStreamOn handler with its own advised helper and cookie.
        /// </summary>
        public void add_LiveStreamOn(_DSC_MVCam1Events_LiveStreamOnEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_LiveStreamOnDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a MouseDown handler. Adding it twice advises two helpers, and two
        /// remove_MouseDown calls are needed to drop both.
        /// </summary>
        public void add_MouseDown(_DSC_MVCam1Events_MouseDownEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_MouseDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a MouseUp handler with its own advised helper and cookie.
        /// </summary>
        public void add_MouseUp(_DSC_MVCam1Events_MouseUpEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_MouseUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a NewObjectDetected handler with its own advised helper and cookie.
        /// </summary>
        public void add_NewObjectDetected(_DSC_MVCam1Events_NewObjectDetectedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_NewObjectDetectedDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a NotifyImageReady handler with its own advised helper and cookie.
        /// </summary>
        public void add_NotifyImageReady(_DSC_MVCam1Events_NotifyImageReadyEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_NotifyImageReadyDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a NotifyImageReadyOnMemory handler with its own advised helper and cookie.
        /// </summary>
        public void add_NotifyImageReadyOnMemory(_DSC_MVCam1Events_NotifyImageReadyOnMemoryEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_NotifyImageReadyOnMemoryDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Subscribes a ReRegisterUserLicence handler with its own advised helper and cookie.
        /// </summary>
        public void add_ReRegisterUserLicence(_DSC_MVCam1Events_ReRegisterUserLicenceEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DSC_MVCam1Events_SinkHelper instance = new _DSC_MVCam1Events_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(instance, out pdwCookie);
                instance.m_dwCookie = pdwCookie;
                instance.m_ReRegisterUserLicenceDelegate = handler;
                this.m_aEventSinkHelpers.Add(instance);
            }
        }

        /// <summary>
        /// Invokes this instance's Finalize method through reflection, which dispatches to any
        /// finalizer the class defines. It then suppresses finalization, so the garbage collector
        /// does not run that finalizer a second time.
        /// </summary>
        public void Dispose()
        {
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // Comes after the explicit Finalize call, so the collector skips this object's
            // finalizer from then on.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finds the container's connection point for the event interface and starts an empty
        /// helper list. It runs under the provider lock and only when m_ConnectionPoint is null;
        /// running it while helpers are registered would replace the list and with it their
        /// cookies.
        /// </summary>
        private void Init()
        {
            IConnectionPoint ppCP = null;
            // Interface identifier of the event interface whose connection point is requested; it
            // must match what the COM object exposes, or the lookup fails.
            System.Guid riid = new System.Guid(new byte[] { 0xd4, 0x52, 0xa4, 0x41, 12, 0x2d, 0x1c, 0x4a, 0xa3, 0xda, 50, 0x61, 0x39, 0xf7, 0x74, 0xfd });
            // The ComTypes FindConnectionPoint returns void, so a failing HRESULT surfaces as an
            // exception. In that case both fields below keep their earlier values and the add_
            // call that triggered Init fails.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            this.m_ConnectionPoint = ppCP;
            // Every Init starts a new empty list, which is why add_ calls Init only while the
            // connection point is null.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Unsubscribes one CamClosed handler. It finds the first helper whose CamClosed delegate
        /// equals handler under Delegate.Equals (same method and target), removes it and unadvises
        /// its cookie. It does nothing if nothing is subscribed or no helper matches, which
        /// includes a null handler.
        /// </summary>
        public void remove_CamClosed(_DSC_MVCam1Events_CamClosedEventHandler handler)
        {
            lock (this)
            {
                // Null means Init never ran or the last helper was already removed, so there is
                // nothing to unadvise.
                if (this.m_aEventSinkHelpers != null)
                {
                    // Count is read once before the loop. That holds up because the loop breaks
                    // immediately after its single RemoveAt.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        // Helpers whose CamClosed delegate is null are passed over, so only
                        // CamClosed subscriptions can match.
                        if ((helper.m_CamClosedDelegate != null) && helper.m_CamClosedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Unadvise with the cookie saved by add_CamClosed stops the COM object
                            // from calling this helper.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count is the size before removal, so count <= 1 means the list is
                            // now empty. For example, with count 1 the list drops to 0 and the
                            // connection point is released; with count 3 two helpers remain and it
                            // stays.
                            if (count <= 1)
                            {
                                // Releases the runtime wrapper's reference to the connection
                                // point. Both fields are then nulled together so the next add_
                                // call runs Init again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Only the first match is removed, so one call undoes exactly one
                            // add_CamClosed.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one CamError handler using the same first-match search, Unadvise and
        /// last-helper release as remove_CamClosed.
        /// </summary>
        public void remove_CamError(_DSC_MVCam1Events_CamErrorEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_CamErrorDelegate != null) && helper.m_CamErrorDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The list held only this helper, so the connection point is released
                            // and the provider returns to its state before the first subscription.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one CamOpen handler. A handler that was never added, or was already
        /// removed, leaves everything unchanged.
        /// </summary>
        public void remove_CamOpen(_DSC_MVCam1Events_CamOpenEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_CamOpenDelegate != null) && helper.m_CamOpenDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one ConnectionStatusChanged handler by matching the delegate stored by
        /// add_ConnectionStatusChanged.
        /// </summary>
        public void remove_ConnectionStatusChanged(_DSC_MVCam1Events_ConnectionStatusChangedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_ConnectionStatusChangedDelegate != null) && helper.m_ConnectionStatusChangedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The release happens only when the whole list is empty, whatever
                            // events the other remaining helpers belong to.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one DblClick handler; duplicates added earlier stay advised until removed
        /// one call at a time.
        /// </summary>
        public void remove_DblClick(_DSC_MVCam1Events_DblClickEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_DblClickDelegate != null) && helper.m_DblClickDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one Initialized handler by matching the Initialized delegate field and
        /// unadvising its cookie.
        /// </summary>
        public void remove_Initialized(_DSC_MVCam1Events_InitializedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_InitializedDelegate != null) && helper.m_InitializedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one LiveStreamOff handler by matching the LiveStreamOff delegate field.
        /// </summary>
        public void remove_LiveStreamOff(_DSC_MVCam1Events_LiveStreamOffEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_LiveStreamOffDelegate != null) && helper.m_LiveStreamOffDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one LiveStreamOn handler by matching the LiveStreamOn delegate field.
        /// </summary>
        public void remove_LiveStreamOn(_DSC_MVCam1Events_LiveStreamOnEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_LiveStreamOnDelegate != null) && helper.m_LiveStreamOnDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one MouseDown handler by matching the MouseDown delegate field.
        /// </summary>
        public void remove_MouseDown(_DSC_MVCam1Events_MouseDownEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_MouseDownDelegate != null) && helper.m_MouseDownDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one MouseUp handler by matching the MouseUp delegate field.
        /// </summary>
        public void remove_MouseUp(_DSC_MVCam1Events_MouseUpEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_MouseUpDelegate != null) && helper.m_MouseUpDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one NewObjectDetected handler by matching the NewObjectDetected delegate
        /// field.
        /// </summary>
        public void remove_NewObjectDetected(_DSC_MVCam1Events_NewObjectDetectedEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_NewObjectDetectedDelegate != null) && helper.m_NewObjectDetectedDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one NotifyImageReady handler by matching the NotifyImageReady delegate
        /// field.
        /// </summary>
        public void remove_NotifyImageReady(_DSC_MVCam1Events_NotifyImageReadyEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_NotifyImageReadyDelegate != null) && helper.m_NotifyImageReadyDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one NotifyImageReadyOnMemory handler by matching the
        /// NotifyImageReadyOnMemory delegate field.
        /// </summary>
        public void remove_NotifyImageReadyOnMemory(_DSC_MVCam1Events_NotifyImageReadyOnMemoryEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_NotifyImageReadyOnMemoryDelegate != null) && helper.m_NotifyImageReadyOnMemoryDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes one ReRegisterUserLicence handler by matching the ReRegisterUserLicence
        /// delegate field; the connection point is released if this was the last helper of any
        /// event.
        /// </summary>
        public void remove_ReRegisterUserLicence(_DSC_MVCam1Events_ReRegisterUserLicenceEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DSC_MVCam1Events_SinkHelper helper = (_DSC_MVCam1Events_SinkHelper)this.m_aEventSinkHelpers[i];
                        if ((helper.m_ReRegisterUserLicenceDelegate != null) && helper.m_ReRegisterUserLicenceDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
}

using System;
using BelsaVan.Model;

namespace CAPI_PInvoke
{
  /// <summary>
  /// Turns the motion results of successive frame comparisons into snapshot events: a snapshot is
  /// due when the picture comes to rest after motion.
  /// </summary>
  internal class StateMachine
  {
    /// <summary>
    /// Ticks without motion (100 ms apart in Camera.DetectRest) before the picture is at rest.
    /// </summary>
    private const int REST_TICKS = 10;

    public delegate void SnapshotDelegate(CameraSnapshotArgs sa);

    /// <summary>
    /// Fired once each time the picture comes to rest after motion.
    /// </summary>
    public event SnapshotDelegate OnSnapshot;

    private StateDescriptor m_state = StateDescriptor.SETTLED;
    private int m_restTicks;

    /// <summary>
    /// SETTLED -> (motion) MOTION -> (no motion) TEMP_REST -> (REST_TICKS without motion) snapshot
    /// and SETTLED; motion during TEMP_REST goes back to MOTION.
    /// </summary>
    public void transition(bool hasMotion)
    {
      switch (m_state)
      {
        case StateDescriptor.SETTLED:
          if (hasMotion)
            m_state = StateDescriptor.MOTION;
          break;
        case StateDescriptor.MOTION:
          if (!hasMotion)
          {
            m_state = StateDescriptor.TEMP_REST;
            m_restTicks = 1;
          }
          break;
        case StateDescriptor.TEMP_REST:
          if (hasMotion)
          {
            m_state = StateDescriptor.MOTION;
          }
          else if (++m_restTicks >= REST_TICKS)
          {
            m_state = StateDescriptor.SETTLED;
            if (OnSnapshot != null)
              OnSnapshot(new CameraSnapshotArgs());
          }
          break;
      }
    }

    /// <summary>
    /// Starts over at SETTLED, so only new motion leads to the next snapshot.
    /// </summary>
    public void Reset()
    {
      m_state = StateDescriptor.SETTLED;
      m_restTicks = 0;
    }
  }

  internal class CameraSnapshotArgs : EventArgs
  {
  }
}

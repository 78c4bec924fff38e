// Plain stand-in for NGUI's EventDelegate: only held in lists by the scripts, never called.
public class EventDelegate {
}

/*
 * Declares the callback signature for handlers that receive an EventBase.
 */
using TaldaTix.ConfigIT.client.VRShowRoom;


public delegate void eventCallBack(EventBase e);

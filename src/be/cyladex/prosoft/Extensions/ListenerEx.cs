/*
 * Subscribes a handler to a named event, found by reflection on the source's runtime type, and
 * detaches it after the first call it accepts. Overloads differ only in delegate type: plain
 * EventHandler, PropertyChangedEventHandler and EventHandler<TEventArgs>, each with and without a
 * condition. The event's delegate type must match the overload's exactly, since AddEventHandler
 * rejects other types, and an unknown name makes GetEvent return null.
 */
using System;
using System.ComponentModel;

namespace be.cyladex.prosoft.Extensions
{
    /// <summary>
    /// You need to manually clean up memory for all listeners needed to be persistent
    /// </summary>
    public static class ListenerEx
    {

        public static void ListenOnce(this object eventSource, string eventName, Action<object, EventArgs> handler)
        {
            var eventInfo = eventSource.GetType().GetEvent(eventName);
            // Declared null first so the lambda can refer to itself when it detaches.
            EventHandler internalHandler = null;

            internalHandler = (src, args) => 
            {
                // The handler runs before removal, so if it throws, the subscription stays and the
                // next raise calls it again.
                handler(src, args);
                eventInfo.RemoveEventHandler(eventSource, internalHandler);
            };

            // Until the event fires, the source keeps this closure alive, and with it the handler
            // and everything it captures.
            eventInfo.AddEventHandler(eventSource, internalHandler);
        }

        public static void ListenOnce(this object eventSource, string eventName, Action<object, EventArgs> handler, Func<object, EventArgs, bool> condition)
        {
            var eventInfo = eventSource.GetType().GetEvent(eventName);
            EventHandler internalHandler = null;

            internalHandler = (src, args) =>
            {
                // Raises that fail the condition are ignored and keep the subscription; only the
                // first passing raise runs the handler and detaches.
                if (condition(src, args))
                {
                    handler(src, args);
                    eventInfo.RemoveEventHandler(eventSource, internalHandler);
                }
            };
            

            eventInfo.AddEventHandler(eventSource, internalHandler);
        }

        public static void ListenOnce(this object eventSource, string eventName, Action<object, PropertyChangedEventArgs> handler)
        {
            // Needed for INotifyPropertyChanged.PropertyChanged, whose delegate type is
            // PropertyChangedEventHandler rather than EventHandler.
            var eventInfo = eventSource.GetType().GetEvent(eventName);
            PropertyChangedEventHandler internalHandler = null;

            internalHandler = (src, args) =>
            {
                handler(src, args);
                eventInfo.RemoveEventHandler(eventSource, internalHandler);
            };

            eventInfo.AddEventHandler(eventSource, internalHandler);
        }

        public static void ListenOnce(this object eventSource, string eventName, Action<object, PropertyChangedEventArgs> handler, Func<object, PropertyChangedEventArgs, bool> condition)
        {
            var eventInfo = eventSource.GetType().GetEvent(eventName);
            PropertyChangedEventHandler internalHandler = null;

            internalHandler = (src, args) =>
            {
                if (condition(src, args))
                {
                    handler(src, args);
                    eventInfo.RemoveEventHandler(eventSource, internalHandler);
                }
            };

            eventInfo.AddEventHandler(eventSource, internalHandler);
        }

        // Generic version

        public static void ListenOnce<TEventArgs>(this object eventSource, string eventName, Action<object, TEventArgs> handler)
            where TEventArgs : EventArgs
        {
            var eventInfo = eventSource.GetType().GetEvent(eventName);
            // TEventArgs must be the event's own argument type, not merely a type derived from it,
            // or the delegate types differ.
            EventHandler<TEventArgs> internalHandler = null;

            internalHandler = (src, args) =>
            {
                handler(src, args);
                eventInfo.RemoveEventHandler(eventSource, internalHandler);
            };

            eventInfo.AddEventHandler(eventSource, internalHandler);
        }

        public static void ListenOnce<TEventArgs>(this object eventSource, string eventName, Action<object, TEventArgs> handler, Func<object, TEventArgs, bool> condition)
            where TEventArgs : EventArgs
        {
            var eventInfo = eventSource.GetType().GetEvent(eventName);
            EventHandler<TEventArgs> internalHandler = null;

            internalHandler = (src, args) =>
            {
                if (condition(src, args))
                {
                    handler(src, args);
                    eventInfo.RemoveEventHandler(eventSource, internalHandler);
                }
            };

            eventInfo.AddEventHandler(eventSource, internalHandler);
        }
    }
}

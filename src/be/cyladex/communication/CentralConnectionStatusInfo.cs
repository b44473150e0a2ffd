/*
 * Holds observable connection progress: two retry counters, a State value and a map of exceptions
 * keyed by int. Each setter raises PropertyChanged only when the new value differs from the stored
 * one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace be.cyladex.communication
{
    public class CentralConnectionStatusInfo : INotifyPropertyChanged
    {
        private int _totalRetryCounts;

        public int TotalRetryCounts
        {
            get { return _totalRetryCounts; }
            set
            {
                if (_totalRetryCounts == value)
                    return;

                _totalRetryCounts = value;
                FirePropertyChanged("TotalRetryCounts");
            }
        }

        private int _retyCount;
        public int RetryCount
        {
            get { return _retyCount; }
            set
            {
                if (_retyCount == value)

                    return;

                _retyCount = value;
                FirePropertyChanged("RetryCount");
            }
        }

        private State _currentState;
        public State CurrentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                    return;

                _currentState = value;
                FirePropertyChanged("CurrentState");
            }
        }
  
        /// <summary>
        /// The dictionary is created once and only its reference is exposed, so callers add or
        /// remove entries directly and no change notification fires for them.
        /// </summary>
        private readonly Dictionary<int, Exception> _exceptionDuringConnection = new Dictionary<int, Exception>();
        public Dictionary<int, Exception> ExceptionDuringConnection
        { get { return _exceptionDuringConnection; } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached, so setting a property on an unobserved
        /// instance only stores the value.
        /// </summary>
        private void FirePropertyChanged(string name)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}

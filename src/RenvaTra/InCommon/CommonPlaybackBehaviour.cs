/*
 * Declares every ICommonPlayback member as abstract, so subclasses supply all of the playback
 * behaviour while inheriting PVMonoBehaviour validation.
 */
using RenvaTra.ProgrammableValidation;
using System;

namespace RenvaTra.InCommon
{
    /// <summary>
    /// Partial implementation of ICommonPlayback.
    /// </summary>
    public abstract class CommonPlaybackBehaviour : PVMonoBehaviour, ICommonPlayback
    {
        #region ICommonPlayback members
        public abstract void Play(Action pOnComplete);
        public abstract void Pause();
        public abstract void Complete();
        public abstract void Cancel();
        public abstract Func<float> timeProvider { get; set; }
        public abstract bool isPlaying { get; }
        public abstract float speed { get; set; }
        /// <summary>
        /// Only a subclass may set the length.
        /// </summary>
        public abstract float length { get; protected set; }
        public abstract float position { get; set; }
        public abstract float normalizedPosition { get; set; }
        #endregion
    }
}

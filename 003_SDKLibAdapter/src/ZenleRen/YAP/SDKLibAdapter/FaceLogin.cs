/*
 * Exposes a face login component to .NET code through events. There are success events for frames,
 * local match, template creation, local enroll, remote match, remote enroll and Windows user
 * lists, and one error event per operation. Each event keeps its handlers in a private delegate
 * field, and a public raise_ method invokes that field's handlers. The internal *ErrorNative
 * methods take an untyped error pointer, turn it into an ERROR value and pass it to the matching
 * raise_ method. The instance also holds a shared pointer wrapper and seven callback holders, all
 * released together by Dispose.
 */
using System;
using System.Collections.Generic;

namespace ZenleRen.YAP.SDKLibAdapter
{
    public partial class FaceLogin : IDisposable
    {
        /// <summary>
        /// Backing fields for the success events. Each field holds a multicast delegate that the
        /// event accessors build up, and it is null while no handler is attached; the raise_
        /// methods test for that null.
        /// </summary>
        private FaceLogin.ReceivedFrameEvent receivedFrameEvent;
        private FaceLogin.LocalMatchEvent localMatchEvent;
        private FaceLogin.LocalCreateTemplateEvent localCreateTemplateEvent;
        private FaceLogin.LocalEnrollEvent localEnrollEvent;
        private FaceLogin.RemoteMatchEvent remoteMatchEvent;
        private FaceLogin.RemoteEnrollEvent remoteEnrollEvent;
        private FaceLogin.GetWindowsUsersEvent getWindowsUsersEvent;
        /// <summary>
        /// Backing fields for the error events. All seven use the same ErrorEvent signature, but
        /// each operation keeps its own list, so a handler on one error event never hears another
        /// operation's errors.
        /// </summary>
        private FaceLogin.ErrorEvent errorReceivedFrameEvent;
        private FaceLogin.ErrorEvent errorLocalMatchEvent;
        private FaceLogin.ErrorEvent errorLocalCreateTemplateEvent;
        private FaceLogin.ErrorEvent errorLocalEnrollEvent;
        private FaceLogin.ErrorEvent errorRemoteMatchEvent;
        private FaceLogin.ErrorEvent errorRemoteEnrollEvent;
        private FaceLogin.ErrorEvent errorGetWindowsUsersEvent;
        /// <summary>
        /// Set only during construction, because the field is readonly. Dispose releases it after
        /// every callback holder.
        /// </summary>
        private readonly SharedPointerWrapper m_faceLogin;
        /// <summary>
        /// One holder per callback kind. These are readonly references that Dispose casts to
        /// IDisposable and releases in a fixed order.
        /// </summary>
        private readonly LocalCreateTemplateCallbackHolder m_localCreateTemplateCallback;
        private readonly LocalEnrollCallbackHolder m_localEnrollCallback;
        private readonly FrameCallbackHolder m_frameCallback;
        private readonly LocalMatchCallbackHolder m_localMatchCallback;
        private readonly RemoteEnrollCallbackHolder m_remoteEnrollCallback;
        private readonly RemoteMatchCallbackHolder m_remoteMatchCallback;
        private readonly GetWindowsUsersCallbackHolder m_getWindowsUsersCallback;

        public void Empty()
        {
        }



        public YAPServiceAPIErrorCode RemoteEnroll(Credential credential)
        {
            return YAPServiceAPIErrorCode.SDK_INTERNAL_ERROR;
        }

        public unsafe YAPServiceAPIErrorCode RemoteMatch(RemoteMatchContext* remoteMatchContext, Livenesstype livenessType)
        {
            return YAPServiceAPIErrorCode.SDK_INTERNAL_ERROR;
        }

        public YAPServiceAPIErrorCode SignPacket(string inputData, string _return)
        {
            return YAPServiceAPIErrorCode.SDK_INTERNAL_ERROR;
        }

        /// <summary>
        /// Reads the error through Module1.awp and reports it through OnReceivedFrameError. If no
        /// handler is attached, the error goes nowhere, because raise_OnReceivedFrameError does
        /// nothing when its list is null.
        /// </summary>
        internal unsafe void OnReceivedFrameErrorNative(void* error)
        {
            ERROR errorCode = Module1.awp(error);
            raise_OnReceivedFrameError(errorCode);
        }

        /// <summary>
        /// Same conversion as the other *ErrorNative methods. The resulting ERROR goes only to
        /// OnLocalCreateTemplateError handlers.
        /// </summary>
        internal unsafe void OnLocalCreateTemplateErrorNative(void* error)
        {
            ERROR errorCode = Module1.awp(error);
            raise_OnLocalCreateTemplateError(errorCode);
        }

        /// <summary>
        /// Converts the pointer with Module1.awp and forwards the ERROR to OnLocalEnrollError
        /// subscribers.
        /// </summary>
        internal unsafe void OnLocalEnrollErrorNative(void* error)
        {
            ERROR errorCode = Module1.awp(error);
            raise_OnLocalEnrollError(errorCode);
        }

        /// <summary>
        /// Converts the pointer with Module1.awp and forwards the ERROR to OnLocalMatchError
        /// subscribers.
        /// </summary>
        internal unsafe void OnLocalMatchErrorNative(void* error)
        {
            ERROR errorCode = Module1.awp(error);
            raise_OnLocalMatchError(errorCode);
        }

        /// <summary>
        /// Uses explicit accessors over a private field instead of a field-like event.
        /// Delegate.Combine appends the handler, so adding the same handler twice makes it run
        /// twice per frame. Delegate.Remove drops its last occurrence and leaves the list unchanged
        /// if it is absent.
        /// </summary>
        public event FaceLogin.ReceivedFrameEvent OnReceivedFrame
        {
            add
            {
                this.receivedFrameEvent = (FaceLogin.ReceivedFrameEvent)Delegate.Combine(this.receivedFrameEvent, value);
            }
            remove
            {
                // Removing the only remaining handler makes the field null. raise_OnReceivedFrame
                // then clears the frame's Image instead of invoking anything.
                this.receivedFrameEvent = (FaceLogin.ReceivedFrameEvent)Delegate.Remove(this.receivedFrameEvent, value);
            }
        }

        /// <summary>
        /// Same Combine and Remove pattern as OnReceivedFrame. It feeds raise_OnLocalMatch.
        /// </summary>
        public event FaceLogin.LocalMatchEvent OnLocalMatch
        {
            add
            {
                this.localMatchEvent = (FaceLogin.LocalMatchEvent)Delegate.Combine(this.localMatchEvent, value);
            }
            remove
            {
                this.localMatchEvent = (FaceLogin.LocalMatchEvent)Delegate.Remove(this.localMatchEvent, value);
            }
        }

        /// <summary>
        /// Handlers receive an EnrollmentFeedback, the same type the enroll events use. Only this
        /// event's own list is invoked for template creation.
        /// </summary>
        public event FaceLogin.LocalCreateTemplateEvent OnLocalCreateTemplate
        {
            add
            {
                this.localCreateTemplateEvent = (FaceLogin.LocalCreateTemplateEvent)Delegate.Combine(this.localCreateTemplateEvent, value);
            }
            remove
            {
                this.localCreateTemplateEvent = (FaceLogin.LocalCreateTemplateEvent)Delegate.Remove(this.localCreateTemplateEvent, value);
            }
        }

        /// <summary>
        /// Accessor pair for the local enroll list that raise_OnLocalEnroll invokes.
        /// </summary>
        public event FaceLogin.LocalEnrollEvent OnLocalEnroll
        {
            add
            {
                this.localEnrollEvent = (FaceLogin.LocalEnrollEvent)Delegate.Combine(this.localEnrollEvent, value);
            }
            remove
            {
                this.localEnrollEvent = (FaceLogin.LocalEnrollEvent)Delegate.Remove(this.localEnrollEvent, value);
            }
        }

        /// <summary>
        /// Unlike the enroll events, remote match handlers receive a CallbackFeedback.
        /// </summary>
        public event FaceLogin.RemoteMatchEvent OnRemoteMatch
        {
            add
            {
                this.remoteMatchEvent = (FaceLogin.RemoteMatchEvent)Delegate.Combine(this.remoteMatchEvent, value);
            }
            remove
            {
                this.remoteMatchEvent = (FaceLogin.RemoteMatchEvent)Delegate.Remove(this.remoteMatchEvent, value);
            }
        }

        /// <summary>
        /// Accessor pair for the remote enroll list that raise_OnRemoteEnroll invokes.
        /// </summary>
        public event FaceLogin.RemoteEnrollEvent OnRemoteEnroll
        {
            add
            {
                this.remoteEnrollEvent = (FaceLogin.RemoteEnrollEvent)Delegate.Combine(this.remoteEnrollEvent, value);
            }
            remove
            {
                this.remoteEnrollEvent = (FaceLogin.RemoteEnrollEvent)Delegate.Remove(this.remoteEnrollEvent, value);
            }
        }

        /// <summary>
        /// Handlers receive the WindowsUsersContainer passed to raise_OnGetWindowsUsers.
        /// </summary>
        public event FaceLogin.GetWindowsUsersEvent OnGetWindowsUsers
        {
            add
            {
                this.getWindowsUsersEvent = (FaceLogin.GetWindowsUsersEvent)Delegate.Combine(this.getWindowsUsersEvent, value);
            }
            remove
            {
                this.getWindowsUsersEvent = (FaceLogin.GetWindowsUsersEvent)Delegate.Remove(this.getWindowsUsersEvent, value);
            }
        }

        /// <summary>
        /// Error events all share ErrorEvent. Subscribing the same method to several of them is how
        /// a caller receives errors from more than one operation.
        /// </summary>
        public event FaceLogin.ErrorEvent OnReceivedFrameError
        {
            add
            {
                this.errorReceivedFrameEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorReceivedFrameEvent, value);
            }
            remove
            {
                this.errorReceivedFrameEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorReceivedFrameEvent, value);
            }
        }

        /// <summary>
        /// Filled by OnLocalCreateTemplateErrorNative through raise_OnLocalCreateTemplateError.
        /// </summary>
        public event FaceLogin.ErrorEvent OnLocalCreateTemplateError
        {
            add
            {
                this.errorLocalCreateTemplateEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorLocalCreateTemplateEvent, value);
            }
            remove
            {
                this.errorLocalCreateTemplateEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorLocalCreateTemplateEvent, value);
            }
        }


        /// <summary>
        /// Filled by OnLocalEnrollErrorNative through raise_OnLocalEnrollError.
        /// </summary>
        public event FaceLogin.ErrorEvent OnLocalEnrollError
        {
            add
            {
                this.errorLocalEnrollEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorLocalEnrollEvent, value);
            }
            remove
            {
                this.errorLocalEnrollEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorLocalEnrollEvent, value);
            }
        }


        /// <summary>
        /// Filled by OnLocalMatchErrorNative through raise_OnLocalMatchError.
        /// </summary>
        public event FaceLogin.ErrorEvent OnLocalMatchError
        {
            add
            {
                this.errorLocalMatchEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorLocalMatchEvent, value);
            }
            remove
            {
                this.errorLocalMatchEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorLocalMatchEvent, value);
            }
        }

        /// <summary>
        /// Invoked by raise_OnRemoteEnrollError.
        /// </summary>
        public event FaceLogin.ErrorEvent OnRemoteEnrollError
        {
            add
            {
                this.errorRemoteEnrollEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorRemoteEnrollEvent, value);
            }
            remove
            {
                this.errorRemoteEnrollEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorRemoteEnrollEvent, value);
            }
        }

        /// <summary>
        /// Invoked by raise_OnRemoteMatchError.
        /// </summary>
        public event FaceLogin.ErrorEvent OnRemoteMatchError
        {
            add
            {
                this.errorRemoteMatchEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorRemoteMatchEvent, value);
            }
            remove
            {
                this.errorRemoteMatchEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorRemoteMatchEvent, value);
            }
        }

        /// <summary>
        /// Invoked by raise_OnGetWindowsUsersError.
        /// </summary>
        public event FaceLogin.ErrorEvent OnGetWindowsUsersError
        {
            add
            {
                this.errorGetWindowsUsersEvent = (FaceLogin.ErrorEvent)Delegate.Combine(this.errorGetWindowsUsersEvent, value);
            }
            remove
            {
                this.errorGetWindowsUsersEvent = (FaceLogin.ErrorEvent)Delegate.Remove(this.errorGetWindowsUsersEvent, value);
            }
        }

        public void raise_OnReceivedFrame(Frame frame)
        {
            // The field is copied to a local before the null test. An unsubscribe that runs
            // between the test and the call then cannot turn the call into a null invocation.
            FaceLogin.ReceivedFrameEvent @event = this.receivedFrameEvent;
            if (@event != null)
            {
                // With handlers attached, the frame goes to them as is and the method returns,
                // leaving Image untouched.
                @event(frame);
                return;
            }
            // Reached only when no handler is attached. The frame's Image is set to null, so this
            // frame's reference to the image is dropped rather than handed on. A frame with
            // subscribers keeps its Image.
            frame.Image = null;
        }

        public void raise_OnLocalMatch(LocalMatchFeedback feedback)
        {
            // Local copy taken for the same reason as in raise_OnReceivedFrame. If no handler is
            // attached, the feedback is silently discarded.
            FaceLogin.LocalMatchEvent @event = this.localMatchEvent;
            if (@event != null)
            {
                @event(feedback);
            }
        }

        public void raise_OnLocalCreateTemplate(EnrollmentFeedback feedback)
        {
            // Invokes only the template-creation list, even though the enroll events take the same
            // EnrollmentFeedback type.
            FaceLogin.LocalCreateTemplateEvent @event = this.localCreateTemplateEvent;
            if (@event != null)
            {
                @event(feedback);
            }
        }

        public void raise_OnLocalEnroll(EnrollmentFeedback feedback)
        {
            FaceLogin.LocalEnrollEvent @event = this.localEnrollEvent;
            if (@event != null)
            {
                @event(feedback);
            }
        }

        /// <summary>
        /// Handlers run in subscription order on the caller's thread. An exception from one handler
        /// stops the rest and propagates to whoever called this method.
        /// </summary>
        public void raise_OnRemoteMatch(CallbackFeedback feedback)
        {
            FaceLogin.RemoteMatchEvent @event = this.remoteMatchEvent;
            if (@event != null)
            {
                @event(feedback);
            }
        }

        public void raise_OnRemoteEnroll(EnrollmentFeedback feedback)
        {
            FaceLogin.RemoteEnrollEvent @event = this.remoteEnrollEvent;
            if (@event != null)
            {
                @event(feedback);
            }
        }

        /// <summary>
        /// With no subscriber, the container is neither stored nor passed anywhere.
        /// </summary>
        public void raise_OnGetWindowsUsers(WindowsUsersContainer windowsUsersContainer)
        {
            FaceLogin.GetWindowsUsersEvent @event = this.getWindowsUsersEvent;
            if (@event != null)
            {
                @event(windowsUsersContainer);
            }
        }

        public void raise_OnReceivedFrameError(ERROR errorCode)
        {
            // The error raise_ methods follow one shape: copy the list, test for null, invoke.
            // With no subscriber, the ERROR is dropped.
            FaceLogin.ErrorEvent @event = this.errorReceivedFrameEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }

        public void raise_OnLocalCreateTemplateError(ERROR errorCode)
        {
            FaceLogin.ErrorEvent @event = this.errorLocalCreateTemplateEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }


        public void raise_OnLocalEnrollError(ERROR errorCode)
        {
            FaceLogin.ErrorEvent @event = this.errorLocalEnrollEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }

        public void raise_OnLocalMatchError(ERROR errorCode)
        {
            FaceLogin.ErrorEvent @event = this.errorLocalMatchEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }

        public void raise_OnRemoteEnrollError(ERROR errorCode)
        {
            FaceLogin.ErrorEvent @event = this.errorRemoteEnrollEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }

        public void raise_OnRemoteMatchError(ERROR errorCode)
        {
            FaceLogin.ErrorEvent @event = this.errorRemoteMatchEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }

        /// <summary>
        /// Raises OnGetWindowsUsersError. The pattern is identical, and each error list is
        /// independent of the others.
        /// </summary>
        public void raise_OnGetWindowsUsersError(ERROR errorCode)
        {
            FaceLogin.ErrorEvent @event = this.errorGetWindowsUsersEvent;
            if (@event != null)
            {
                @event(errorCode);
            }
        }

        /// <summary>
        /// The bool parameter is marshalled as a single byte (U1). When disposing is false, the
        /// method releases nothing.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Each Dispose sits in the try of a finally chain, so a throwing holder does not
                // stop the ones after it. The order is: Windows users, remote match, remote
                // enroll, local match, frame, local enroll, template creation, and finally
                // m_faceLogin. If several throw, the exception from the latest one replaces the
                // earlier ones.
                try
                {
                    ((IDisposable)this.m_getWindowsUsersCallback).Dispose();
                }
                finally
                {
                    try
                    {
                        ((IDisposable)this.m_remoteMatchCallback).Dispose();
                    }
                    finally
                    {
                        try
                        {
                            ((IDisposable)this.m_remoteEnrollCallback).Dispose();
                        }
                        finally
                        {
                            try
                            {
                                ((IDisposable)this.m_localMatchCallback).Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    ((IDisposable)this.m_frameCallback).Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        ((IDisposable)this.m_localEnrollCallback).Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            ((IDisposable)this.m_localCreateTemplateCallback).Dispose();
                                        }
                                        finally
                                        {
                                            ((IDisposable)this.m_faceLogin).Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Public entry point for IDisposable. It runs the managed release path and then tells the
        /// runtime not to finalize this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Called after Dispose(true) finishes. If a holder throws, this call is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Signature for frame handlers. Raising it passes the Frame object itself, so a handler
        /// that changes it affects later handlers.
        /// </summary>
        public delegate void ReceivedFrameEvent(Frame frame);

        public delegate void LocalMatchEvent(LocalMatchFeedback feedback);

        public delegate void LocalCreateTemplateEvent(EnrollmentFeedback feedback);

        public delegate void LocalEnrollEvent(EnrollmentFeedback feedback);

        public delegate void RemoteMatchEvent(CallbackFeedback feedback);

        public delegate void RemoteEnrollEvent(EnrollmentFeedback feedback);

        public delegate void GetWindowsUsersEvent(WindowsUsersContainer windowsUsers);

        /// <summary>
        /// Single error signature shared by all seven error events. Handlers get the converted
        /// ERROR status but are not told which operation failed, unless they subscribe separately
        /// per event.
        /// </summary>
        public delegate void ErrorEvent(ERROR status);
    }
}

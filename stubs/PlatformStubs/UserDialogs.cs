// Stand-in for Acr.UserDialogs, the phone's dialogs, that is the person holding the phone: it records
// every alert and confirm shown and whether a loading mask is up, and answers confirms and prompts with
// the answers the host or a test queued beforehand (a confirm with none queued answers false, a prompt
// with none queued is cancelled with empty text).
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Black,
        Gradient
    }

    public enum InputType
    {
        Default,
        Name
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }
        public string Text { get; }
    }

    public class PromptConfig
    {
        public string Title { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public bool IsCancellable { get; set; }
        public InputType InputType { get; set; }
        public Action<PromptResult> OnAction { get; set; }

        public PromptConfig SetTitle(string title) { Title = title; return this; }
        public PromptConfig SetOkText(string text) { OkText = text; return this; }
        public PromptConfig SetCancelText(string text) { CancelText = text; return this; }
        public PromptConfig SetIsCancellable(bool cancellable) { IsCancellable = cancellable; return this; }
        public PromptConfig SetInputMode(InputType inputType) { InputType = inputType; return this; }
        public PromptConfig SetOnAction(Action<PromptResult> action) { OnAction = action; return this; }
    }

    public interface IUserDialogs
    {
        void Alert(string message, string title = null, string okText = null);
        Task AlertAsync(AlertConfig config);
        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);
        void Prompt(PromptConfig config);
        Task<PromptResult> PromptAsync(PromptConfig config);
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        readonly object gate = new object();
        readonly List<AlertConfig> alerts = new List<AlertConfig>();
        readonly List<ConfirmConfig> confirms = new List<ConfirmConfig>();
        readonly Queue<bool> confirmAnswers = new Queue<bool>();
        readonly Queue<PromptResult> promptAnswers = new Queue<PromptResult>();

        public bool IsLoading { get; private set; }

        public List<AlertConfig> Alerts { get { lock (gate) return new List<AlertConfig>(alerts); } }

        public List<ConfirmConfig> Confirms { get { lock (gate) return new List<ConfirmConfig>(confirms); } }

        public void AnswerConfirm(bool answer) { lock (gate) confirmAnswers.Enqueue(answer); }

        public void AnswerPrompt(bool ok, string text) { lock (gate) promptAnswers.Enqueue(new PromptResult(ok, text)); }

        /// <summary>
        /// Forgets what was shown and the answers not yet given.
        /// </summary>
        public void Reset()
        {
            lock (gate)
            {
                alerts.Clear();
                confirms.Clear();
                confirmAnswers.Clear();
                promptAnswers.Clear();
                IsLoading = false;
            }
        }

        public void Alert(string message, string title = null, string okText = null)
        {
            lock (gate) alerts.Add(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        public Task AlertAsync(AlertConfig config)
        {
            lock (gate) alerts.Add(config);
            // The task completes at once here, while in Acr.UserDialogs it completes only when the
            // alert is dismissed.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The cancel token is ignored here, so cancelling never ends the confirm, unlike
        /// Acr.UserDialogs, which closes the dialog when the token is cancelled.
        /// </summary>
        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            lock (gate)
            {
                confirms.Add(config);
                return Task.FromResult(confirmAnswers.Count > 0 && confirmAnswers.Dequeue());
            }
        }

        public void Prompt(PromptConfig config) => config.OnAction?.Invoke(NextPromptAnswer());

        public Task<PromptResult> PromptAsync(PromptConfig config) => Task.FromResult(NextPromptAnswer());

        PromptResult NextPromptAnswer()
        {
            lock (gate) return promptAnswers.Count > 0 ? promptAnswers.Dequeue() : new PromptResult(false, "");
        }

        /// <summary>
        /// Title and mask type are ignored and nothing is shown; only IsLoading changes, whereas
        /// Acr.UserDialogs shows a loading dialog with that title.
        /// </summary>
        public void ShowLoading(string title = null, MaskType? maskType = null) => IsLoading = true;

        public void HideLoading() => IsLoading = false;
    }
}

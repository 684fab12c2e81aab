/*
 * Backs the single wizard page that adds or edits an Exchange calendar timeline, holding the
 * title, update interval and connection-test state the view binds to. The constructor seeds
 * defaults and starts a connection test at once when the stored Office 365 credentials already
 * carry a login name. OnViewLoaded then overwrites the fields from a timeline being edited and
 * applies its stored credentials. TestConnection refreshes the token silently and fetches one day
 * of calendar items, reporting through IsAuthSuccess, Error and ConnectionStatusVisible, while
 * CanMoveToNextPage validates on the UI dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Oblatix.ManicTime.Client.Main.Views;
using Oblatix.ManicTime.Client.Utilities;
using Oblatix.ManicTime.Client.Views;
using Oblatix.ManicTime.Common;
using Oblatix.ManicTime.Common.Core;
using Oblatix.ManicTime.Common.Localization;
using Oblatix.ManicTime.Common.Servers.Repositories;
using Oblatix.ManicTime.Plugins;
using Oblatix.ManicTime.Shared;
using Oblatix.ManicTime.Shared.AppSettings;
using Oblatix.ManicTime.Shared.Helpers;
using Oblatix.ManicTime.Shared.Logging;

namespace ClientPlugins.Timelines.ExchangeCalendar.Wizard
{
    public partial class AddExchangeCalendarSourceTimelineViewModel : WizardModel<TimelineEditorWizardState>
    {
        private readonly ITimelineFactory _timelineFactory;
        private readonly ITimelineEntityFactory _timelineEntityFactory;
        private readonly Office365Authentication _authentication;
        private readonly Office365Credentials _credentials;
        private readonly Office365CalendarService _office365CalendarService;
        private readonly IPasswordEncryptor _passwordEncryptor;
        private readonly GlobalAppSettings _globalAppSettings;
        private DelegateCommand _testConnectionCommand;
        public DelegateCommand TestConnectionCommand
        {
            get => _testConnectionCommand;
            set => _testConnectionCommand = value;
        }

        private string _updateInterval;
        /// <summary>
        /// Kept as text for binding; an edited timeline fills it with seconds, so five minutes
        /// gives TotalSeconds 300.0 and the string 300, while a fractional value such as 90.5 fails
        /// the integer parse in CanMoveToNextPage and is reset to MinimumUpdateInterval.
        /// </summary>
        public string UpdateInterval
        {
            get => _updateInterval;
            set
            {
                // Each setter returns early on an equal value, so bindings are notified only on a
                // real change.
                if (_updateInterval == value)
                {
                    return;
                }
                _updateInterval = value;
                OnPropertyChanged(nameof(UpdateInterval));
            }
        }

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                if (_title == value)
                {
                    return;
                }
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private bool _connectionStatusVisible;
        public bool ConnectionStatusVisible
        {
            get => _connectionStatusVisible;
            set
            {
                if (_connectionStatusVisible == value)
                {
                    return;
                }
                _connectionStatusVisible = value;
                OnPropertyChanged(nameof(ConnectionStatusVisible));
            }
        }

        private bool _isAuthSuccess;
        public bool IsAuthSuccess
        {
            get => _isAuthSuccess;
            set
            {
                if (_isAuthSuccess == value)
                {
                    return;
                }
                _isAuthSuccess = value;
                OnPropertyChanged(nameof(IsAuthSuccess));
            }
        }

        private Exception _error;
        public Exception Error
        {
            get => _error;
            set
            {
                if (_error == value)
                {
                    return;
                }
                _error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        public AddExchangeCalendarSourceTimelineViewModel(
            ITimelineFactory timelineFactory,
            ITimelineEntityFactory timelineEntityFactory,
            Office365Credentials credentials,
            Office365Authentication authentication,
            Office365CalendarService office365CalendarService,
            IPasswordEncryptor passwordEncryptor,
            GlobalAppSettings globalAppSettings)
        {
            _timelineFactory = timelineFactory;
            _timelineEntityFactory = timelineEntityFactory;
            _credentials = credentials;
            _authentication = authentication;
            _office365CalendarService = office365CalendarService;
            _passwordEncryptor = passwordEncryptor;
            _globalAppSettings = globalAppSettings;

            Name = Translation.Current["ExchangeCalendarTimeline.Name"];
            Title = Translation.Current["ExchangeCalendarTimeline.Name"];
            UpdateInterval = MinimumUpdateInterval;

            HelpTopic = WebTopics.HelpAddExchangeTimeline;

            IsAuthSuccess = false;

            // The command reruns the same test that the constructor may start, and it stays
            // enabled.
            TestConnectionCommand = new DelegateCommand(() => TestConnection()) { CanExecute = true };

            // Without a stored login name the user starts the test through the command; because
            // this runs before OnViewLoaded, the automatic test uses the global credentials as
            // they were before an edited timeline's token is applied.
            if (_credentials.LoginName == null)
            {
                return;
            }

            TestConnection();
        }

        public override void OnViewLoaded(bool isReloaded)
        {
            base.OnViewLoaded(isReloaded);

            // A non-null EditedTimeline means an existing timeline is being edited; for a new one
            // the constructor's defaults stay.
            if (State.EditedTimeline != null)
            {
                Title = string.IsNullOrEmpty(State.EditedTimeline.DisplayName) ? Translation.Current["ExchangeCalendarTimeline.DefaultName"] : State.EditedTimeline.DisplayName;
                UpdateInterval = State.EditedTimeline.UpdateInterval.TotalSeconds.ToString();

                // Editing requires the timeline to be an ExchangeCalendarTimeline, since the cast
                // throws otherwise.
                var timelineData = (ExchangeCalendarTimeline)State.EditedTimeline;

                // Without a stored access token the global credentials are left untouched.
                if (timelineData.AccessToken == null)
                {
                    return;
                }

                _credentials.SetGlobalCredentialsFromTimelineOptions(timelineData);
            }
        }

        private async void TestConnection()
        {
            Error = null;
            ConnectionStatusVisible = false;
            try
            {
                await _authentication.RefreshTokenSilentlyAsync().ConfigureAwait(false);
                // Start and end are both today's date at midnight; the items are discarded, as the
                // call only proves the refreshed token can read the calendar.
                await _office365CalendarService.GetCalendarItems(Clock.Now().Date, Clock.Now().Date, null);
                IsAuthSuccess = true;
            }
            catch (Exception ex)
            {
                // On failure the status area is shown with the error and the error is logged;
                // success leaves the status area hidden.
                Error = ex;
                ConnectionStatusVisible = true;
                IsAuthSuccess = false;
                ApplicationLog.WriteError(ex);
            }
        }

        public override Task<bool> CanMoveToNextPage()
        {
            // Task.Run plus Dispatcher.Invoke lets the validation read and reset bound properties
            // on the UI thread while still returning a task.
            return Task.Run(() => Application.Current.Dispatcher.Invoke(() =>
            {                              
                // An empty or non-integer entry such as abc is replaced by MinimumUpdateInterval
                // rather than blocking the page, while 120 is kept as is.
                if (string.IsNullOrEmpty(UpdateInterval) || int.TryParse(UpdateInterval, out _) == false)
                {
                    UpdateInterval = MinimumUpdateInterval;
                }
                
                if (CheckFieldsSet() == false)
                {
                    ConnectionStatusVisible = true;
                    return false;
                }
                
                return true;
            }));
        }

        /// <summary>
        /// An edited timeline keeps its stored color; a new one gets the fixed RGB value 0, 114,
        /// 198.
        /// </summary>
        private int GetTimelineColor()
        {
            if (State.EditedTimeline != null)
            {
                return ((ExchangeCalendarTimeline)State.EditedTimeline).Color;
            }

            return ColorHelper.RgbValuesToColor(0, 114, 198);
        }

        public override WizardModel<TimelineEditorWizardState> GetNextPage()
        {
            return null;
        }

        /// <summary>
        /// Together with GetNextPage returning null, this makes the page the wizard's final step.
        /// </summary>
        public override bool IsLastPage => true;
    }
}

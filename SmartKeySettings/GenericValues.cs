namespace SmartKeySettings
{
    /// <summary>
    /// The main tabs, in their TabItem order in MainWindow.xaml.
    /// </summary>
    public enum MainTabIndex { Row, Cloud, Voice, CameraGesture, CameraSetting, Accessibility };

    /// <summary>
    /// Onboarding apps still need the user to sign up; Installed apps are ready to use.
    /// </summary>
    public enum CloudType { Onboarding, Installed };
}

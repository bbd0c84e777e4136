// Stand-in for Google Mobile Ads (Stan's Assets "Google Mobile Ad" plug-in): the banner type, named but never called.
public interface GoogleMobileAdBanner { }

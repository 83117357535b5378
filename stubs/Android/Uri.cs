// Stand-in for Mono.Android's Android.Net.Uri: only named as the result type of IPhotoPickerService.GetImageDataAsyncNewNew (no member is called).
namespace Android.Net
{
    public abstract class Uri
    {
    }
}

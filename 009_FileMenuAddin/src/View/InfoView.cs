namespace FileMenuAddin.View
{
}

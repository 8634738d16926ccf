namespace FileMenuAddin
{
}

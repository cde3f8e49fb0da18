//操作模式
public enum OperaMode
{
}

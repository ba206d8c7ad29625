using PrinoVio.Enumeration;

namespace PrinoVio.Service
{
    //客户程序 注销 处理
    public delegate void LoginOutHandle(EnumerationOutCauses OutCode);
}

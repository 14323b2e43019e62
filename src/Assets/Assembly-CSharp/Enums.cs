public class Enums {

}
